namespace EasyStorage
{
    /// <summary>
    /// Represents the method that will handle the GetFilesCompletedEvent event.
    /// </summary>
    /// <param name="sender">Sender always has a null value as no events are thown.</param>
    /// <param name="args">Arguments passed to completion method containing the list of saved files.</param>
    public delegate void GetFilesCompletedEventHandler(object sender, GetFilesCompletedEventArgs args);
}
