namespace EasyStorage
{
    /// <summary>
    /// Represents the method that will handle the FileExistsCompleteEvent event.
    /// </summary>
    /// <param name="sender">Sender always has a null value as no events are thown.</param>
    /// <param name="args">Arguments passed to completion method containing information about the file.</param>
    public delegate void FileExistsCompletedEventHandler(object sender, FileExistsCompletedEventArgs args);
}
