// Replacement for the EasyStorage save library, which no registry serves: only the members the
// game calls. One device stores each file on disk under a root folder, one folder per container.
using System;
using System.IO;
using System.Threading.Tasks;

namespace EasyStorage
{
    public interface IAsyncSaveDevice
    {
        bool IsReady { get; }

        bool FileExists(string containerName, string fileName);

        /// <summary>
        /// Opens the file and hands its stream to the action.
        /// </summary>
        void Load(string containerName, string fileName, Action<Stream> loadAction);

        /// <summary>
        /// Writes the file in the background: the action writes into the stream it is given.
        /// </summary>
        void SaveAsync(string containerName, string fileName, Action<Stream> saveAction);
    }

    /// <summary>
    /// Saves under rootFolder/containerName/fileName. A save is written to a temporary file and
    /// moved into place, so a reader never sees half a file; saves run one at a time.
    /// </summary>
    public class FolderSaveDevice : IAsyncSaveDevice
    {
        readonly string rootFolder;
        readonly object saveLock = new object();

        public FolderSaveDevice(string rootFolder)
        {
            this.rootFolder = rootFolder;
        }

        public bool IsReady
        {
            get { return true; }
        }

        string PathOf(string containerName, string fileName)
        {
            return Path.Combine(rootFolder, containerName, fileName);
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(PathOf(containerName, fileName));
        }

        public void Load(string containerName, string fileName, Action<Stream> loadAction)
        {
            using (FileStream stream = File.OpenRead(PathOf(containerName, fileName)))
            {
                loadAction(stream);
            }
        }

        public void SaveAsync(string containerName, string fileName, Action<Stream> saveAction)
        {
            string path = PathOf(containerName, fileName);
            Task.Run(() =>
            {
                lock (saveLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    string temporary = path + ".saving";
                    using (FileStream stream = File.Create(temporary))
                    {
                        saveAction(stream);
                    }
                    File.Move(temporary, path, true);
                }
            });
        }
    }
}
