/*
 * Base of the save devices: a game component that gets a storage device through the derived
 * class's GetStorageDevice, tells whether one was selected or the selector canceled, and saves a
 * file by handing the stream of a new file in a named container to a FileAction.
 */
namespace EasyStorage
{
    using System;
    using System.IO;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Storage;

    public abstract class SaveDevice : IGameComponent
    {
        protected StorageDevice storageDevice;

        public event EventHandler DeviceSelected;
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;

        public void Initialize()
        {
        }

        protected abstract void GetStorageDevice(AsyncCallback callback);

        /// <summary>
        /// Gets a device first when there is none; when none comes back, nothing is saved.
        /// </summary>
        public void Save(string containerName, string fileName, FileAction action)
        {
            if (storageDevice == null)
            {
                GetStorageDevice(storageDeviceSelected);
                if (storageDevice == null)
                {
                    return;
                }
            }

            IAsyncResult result = storageDevice.BeginOpenContainer(containerName, null, null);
            using (StorageContainer container = storageDevice.EndOpenContainer(result))
            using (Stream stream = container.CreateFile(fileName))
            {
                action(stream);
            }
        }

        void storageDeviceSelected(IAsyncResult result)
        {
            storageDevice = StorageDevice.EndShowSelector(result);
            if (storageDevice != null)
            {
                if (DeviceSelected != null)
                {
                    DeviceSelected(this, EventArgs.Empty);
                }
            }
            else if (DeviceSelectorCanceled != null)
            {
                DeviceSelectorCanceled(this, new SaveDeviceEventArgs());
            }
        }
    }
}
