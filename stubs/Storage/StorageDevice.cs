/*
 * Stands in for Microsoft.Xna.Framework.Storage.StorageDevice (XNA's save storage, absent from
 * MonoGame), over the file system. The selector and the opening of a container complete at once:
 * the result is already completed and the callback, if any, is invoked before Begin returns.
 */
namespace Microsoft.Xna.Framework.Storage
{
    using System;
    using System.Threading;

    public sealed class StorageDevice
    {
        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            return complete(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedResult)result).Value;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            return complete(new StorageContainer(displayName), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((CompletedResult)result).Value;
        }

        static IAsyncResult complete(object value, AsyncCallback callback, object state)
        {
            var result = new CompletedResult { Value = value, AsyncState = state };
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        sealed class CompletedResult : IAsyncResult
        {
            public object Value;

            public object AsyncState { get; set; }

            public WaitHandle AsyncWaitHandle
            {
                get { return new ManualResetEvent(true); }
            }

            public bool CompletedSynchronously
            {
                get { return true; }
            }

            public bool IsCompleted
            {
                get { return true; }
            }
        }
    }
}
