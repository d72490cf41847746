/*
 * Stands in for Microsoft.Xna.Framework.Storage.StorageContainer (XNA's save storage, absent from
 * MonoGame). A container is a folder named after it under a root taken from the environment
 * variable GRAVITAS_STORAGE_ROOT, by default Gravitas in the user's local data folder
 * (~/.local/share/Gravitas on Linux).
 */
namespace Microsoft.Xna.Framework.Storage
{
    using System;
    using System.IO;

    public sealed class StorageContainer : IDisposable
    {
        readonly string path;

        internal StorageContainer(string displayName)
        {
            string root = Environment.GetEnvironmentVariable("GRAVITAS_STORAGE_ROOT");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Gravitas");
            }
            path = Path.Combine(root, displayName);
            Directory.CreateDirectory(path);
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(path, file));
        }

        public void Dispose()
        {
        }
    }
}
