namespace EasyStorage
{
    /// <summary>
    /// Represents the method that will handle the LoadCompletedEvent event.
    /// </summary>
    /// <param name="sender">Sender always has a null value as no events are thown.</param>
    /// <param name="args">Arguments passed to completion method indiciating success of
    /// the save operation.</param>
    public delegate void LoadCompletedEventHandler(object sender, FileActionCompletedEventArgs args);
}
