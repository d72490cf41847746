/*
 * Carries the outcome of a save, load or delete to the completion handlers: the exception, which
 * is null on success, and the state object the caller supplied. The file-exists and get-files
 * handlers name the two argument types after it, whose members nothing reads.
 */
using System;

namespace EasyStorage
{
    /// <summary>
    /// Contains event data for the save, load, and delete file methods
    /// </summary>
    public struct FileActionCompletedEventArgs
    {
        /// <summary>
        /// The object that has been passed to each callback function as a state variable.
        /// </summary>
        public object UserState { get; private set; }

        /// <summary>
        /// This exception will be null if no error has occured. This property boolean
        /// will be true if an error has occured.
        /// </summary>
        public Exception Error { get; private set; }

        /// <summary>
        /// Creates a new instance of FileActionCompletedEventArgs class.
        /// </summary>
        /// <param name="error">The error that may have occured during the asynchronous release function.
        /// This value will be null if there is no error.</param>
        /// <param name="userState">The state variable passed to the asynchronous release function.</param>
        public FileActionCompletedEventArgs(Exception error, object userState)
            : this()
        {
            // The this() chain first zeroes both backing fields, since a struct constructor can't
            // call auto-property setters until every field is assigned.
            Error = error;
            UserState = userState;
        }
    }

    /// <summary>
    /// Event data named by FileExistsCompletedEventHandler.
    /// </summary>
    public struct FileExistsCompletedEventArgs
    {
    }

    /// <summary>
    /// Event data named by GetFilesCompletedEventHandler.
    /// </summary>
    public struct GetFilesCompletedEventArgs
    {
    }
}
