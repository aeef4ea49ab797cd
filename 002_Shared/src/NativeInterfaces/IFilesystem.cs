/*
 * Storage contract keyed by FullPath values that include the storage type. It covers text reading,
 * writing and appending, directory listing and creation, existence checks, moves and deletes.
 */
using System.Collections.Generic;
using Shared.Services.Models;

namespace Shared.NativeInterfaces
{
    public interface IFilesystem
    {
        string ReadAllText(FullPath path);
        void WriteAllText(FullPath path, string content);
        void AppendAllText(FullPath path, string content);
        void CreateDirectory(FullPath path);
        List<FullPath> GetSubdirectoryPaths(FullPath path);
        List<FullPath> GetFilePathsInDir(FullPath path);
        bool Exists(FullPath path);
        void Move(FullPath oldPath, FullPath newPath);
        void Delete(FullPath path);
        /// <summary>
        /// Clears a whole storage area at once; EnvironmentMethods.ResetFilesystem calls it for
        /// both storage types.
        /// </summary>
        void DeleteEveryFileInStorage(StorageType storageType);
    }
}
