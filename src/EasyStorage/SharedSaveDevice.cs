/*
 * Gets a save device by showing the platform's storage device selector, which reports back through
 * the supplied callback.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace EasyStorage
{
    public sealed class SharedSaveDevice : SaveDevice
    {
        protected override void GetStorageDevice(AsyncCallback callback)
        {
            StorageDevice.BeginShowSelector(callback, null);
        }
    }
}
