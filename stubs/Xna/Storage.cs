// Stands in for Microsoft.Xna.Framework.Storage of XNA 4.0, which MonoGame lacks. The one storage
// device is the disk: each storage container is a folder, named after the container, in the save
// folder. The save folder is "BikeGame" in the user's local application data, or the folder that
// the environment variable BIKEGAME_SAVE_DIR names. Every Begin... call runs its callback before it
// returns, because the game sets a flag and spins until the callback clears it.
using System;
using System.Collections.Generic;
using System.IO;
using XnaStubs;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        private StorageDevice()
        {
        }

        internal static string SaveFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("BIKEGAME_SAVE_DIR");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BikeGame");
                return folder;
            }
        }

        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return CompletedResult.Run(() => new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)CompletedResult.End(result);
        }

        public bool IsConnected
        {
            get { return true; }
        }

        public long FreeSpace
        {
            get
            {
                string folder = Path.GetFullPath(SaveFolder);
                Directory.CreateDirectory(folder);
                return new DriveInfo(folder).AvailableFreeSpace;
            }
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            return CompletedResult.Run(() => new StorageContainer(this, displayName), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)CompletedResult.End(result);
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        private readonly StorageDevice device;
        private readonly string folder;
        // Streams handed out; the game leaves some open, so Dispose closes them.
        private readonly List<Stream> streams = new List<Stream>();
        private bool disposed;

        internal StorageContainer(StorageDevice device, string displayName)
        {
            this.device = device;
            folder = Path.Combine(StorageDevice.SaveFolder, displayName);
            Directory.CreateDirectory(folder);
        }

        public StorageDevice StorageDevice
        {
            get { return device; }
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(folder, file));
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            Stream stream = new FileStream(Path.Combine(folder, file), fileMode);
            streams.Add(stream);
            return stream;
        }

        public Stream CreateFile(string file)
        {
            return OpenFile(file, FileMode.Create);
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            foreach (Stream stream in streams)
                stream.Dispose();
            streams.Clear();
        }
    }
}
