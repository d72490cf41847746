namespace EasyStorage
{
    using System;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// An EventArgs class for use with the SaveDeviceRequestedEventHandler.
    /// </summary>
    /// <remarks>If you change the Response property to Requested, then set
    /// PlayerToPromp.</remarks>
    public sealed class SaveDeviceEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the response which tells EasyStorage whether to prompt
        /// for a storage device.
        /// </summary>
        public SaveDeviceEventResponse Response { get; set; }

        /// <summary>
        /// Gets or sets which player should be used if a prompt is made.
        /// </summary>
        public PlayerIndex? PlayerToPrompt { get; set; }
    }
}
