namespace EasyStorage
{
    /// <summary>
    /// Represents the method that will handle the DeleteCompletedEvent event.
    /// </summary>
    /// <param name="sender">Sender always has a null value as no events are thown.</param>
    /// <param name="args">Arguments passed to completion method containing information about the release success.</param>
    public delegate void DeleteCompletedEventHandler(object sender, FileActionCompletedEventArgs args);
}
