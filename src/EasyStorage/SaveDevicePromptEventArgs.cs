/*
 * Event data telling handlers whether the device selector should be shown; only this assembly sets
 * it.
 */
using System;

namespace EasyStorage
{
    public sealed class SaveDevicePromptEventArgs : EventArgs
    {
        #region Properties


        public bool ShowDeviceSelector { get; internal set; }


        #endregion
    }
}
