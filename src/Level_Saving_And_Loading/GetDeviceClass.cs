using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using The_Gravity_Effect_2_The_Rise_Of_The;

namespace Level_Saving_And_Loading
{
    /// <summary>
    /// Chooses the storage device that profiles, scores and levels are saved on. GotDevice is 0
    /// while no device is chosen (getdevice then asks for one), 1 while the selector is showing
    /// and 2 once MainDevice is ready. It runs on the network thread, so nothing here blocks.
    /// </summary>
    public class GetDeviceClass
    {
        public int GotDevice = 0;
        public StorageDevice MainDevice;
        private Game1 parent;

        /// <summary>
        /// Made in Game1's constructor, before content exists, so it only keeps its arguments.
        /// A device given here counts as already chosen.
        /// </summary>
        public GetDeviceClass(ContentManager content, StorageDevice device, Game1 theparent)
        {
            parent = theparent;
            MainDevice = device;
            if (MainDevice != null)
                GotDevice = 2;
        }

        public void getdevice(ref GameTime time, PlayerIndex player)
        {
            if (GotDevice == 0)
            {
                // Set before the call, because the selector may call back before it returns.
                GotDevice = 1;
                StorageDevice.BeginShowSelector(player, new AsyncCallback(GotStorageDevice), null);
            }
        }

        private void GotStorageDevice(IAsyncResult result)
        {
            MainDevice = StorageDevice.EndShowSelector(result);
            // No device chosen means asking again on a later pass.
            if (MainDevice != null)
                GotDevice = 2;
            else
                GotDevice = 0;
        }

        /// <summary>
        /// A ready device that is removed sends the chooser back to asking.
        /// </summary>
        public void Update(PlayerIndex player, ref GameTime time)
        {
            if (GotDevice == 2 && (MainDevice == null || !MainDevice.IsConnected))
            {
                GotDevice = 0;
                parent.MessageBoxHander.NewMsg("Error", "Storage Device Removed!", "Saving and loading disabled.");
            }
        }
    }
}
