namespace EasyStorage
{
    /// <summary>
    /// Represents the method that will handle the SaveCompletedEvent event.
    /// </summary>
    /// <param name="sender">Sender always has a null value as no events are thown.</param>
    /// <param name="args">Arguments passed to completion method indiciating success of
    /// the save operation.</param>
    public delegate void SaveCompletedEventHandler(object sender, FileActionCompletedEventArgs args);
}
