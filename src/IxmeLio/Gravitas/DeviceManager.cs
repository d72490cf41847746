/*
 * Wraps save-device handling and the player sign-in screen for the game's shared save. GetDevice
 * runs the caller's action immediately. The selection callbacks detach themselves from the shared
 * save's events and run a pending action once. A static flag keeps the sign-in screen from
 * reappearing unless forced.
 */
using System;
using EasyStorage;
using Microsoft.Xna.Framework.GamerServices;

namespace IxmeLio.Gravitas
{
    public class DeviceManager
    {
        public bool cancelled;
        protected Action hasDeviceAction;
        protected bool waitingForDevice;
        protected static bool signInHasBeenShown;

        public bool Cancelled
        {
            get
            {
                return cancelled;
            }
            set
            {
                cancelled = value;
            }
        }

        /// <summary>
        /// The action runs synchronously whenever it is non-null. The force argument is not read.
        /// </summary>
        public void GetDevice(Action action, bool force)
        {
            if (action != null)
            {
                action();
            }
        }

        protected void deviceSelected(object sender, EventArgs e)
        {
            hasDevice();
        }

        protected void deviceSelectorCancelled(object sender, SaveDeviceEventArgs e)
        {
            Cancelled = true;
            hasDevice();
        }

        /// <summary>
        /// Both handlers are detached first, so a later selection or cancel event does not fire
        /// this again. The pending action is cleared after running, so it executes at most once.
        /// </summary>
        protected void hasDevice()
        {
            GravitasGame.SharedSave.DeviceSelected -= deviceSelected;
            GravitasGame.SharedSave.DeviceSelectorCanceled -= deviceSelectorCancelled;
            waitingForDevice = false;
            if (hasDeviceAction != null)
            {
                hasDeviceAction();
                hasDeviceAction = null;
            }
        }

        /// <summary>
        /// The flag is static, so across all instances the sign-in screen opens at most once per
        /// run unless force is true. The false argument allows local, not only online, profiles.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool force)
        {
            if (!signInHasBeenShown || force)
            {
                signInHasBeenShown = true;
                Guide.ShowSignIn(paneCount, false);
            }
        }

        public static bool GuideVisible()
        {
            return Guide.IsVisible;
        }
    }
}
