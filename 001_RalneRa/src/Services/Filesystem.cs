/*
 * Maps FullPath values onto real paths under the app's internal data folder or its external files
 * folder, and reads, writes, lists, moves and deletes there. Reads and writes go through
 * GetSafeFilePath, which first makes sure the parent folder exists. A static set of known folders
 * lets repeated calls skip the disk check, and deletes, moves and clearing drop entries so a
 * removed folder is recreated when next used.
 */
using Android.App;
using Shared.NativeInterfaces;
using Shared.Services.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RalneRa.Services
{
    class Filesystem : IFilesystem
    {
        /// <summary>
        /// Full paths of folders created or confirmed to exist; static, so all instances share it.
        /// </summary>
        static readonly HashSet<string> existingDirectories = new HashSet<string>();

        public void DeleteEveryFileInStorage(StorageType storageType)
        {
            DirectoryInfo mcgDirInfo = new DirectoryInfo(GetFullPath(FullPath.FromSections(storageType)));

            // Deletes each subfolder recursively and each file under this root, then empties the
            // whole cache, including entries for the other storage type.
            mcgDirInfo.GetDirectories().ToList().ForEach(dir => dir.Delete(true));
            mcgDirInfo.GetFiles().ToList().ForEach(dir => dir.Delete());
            existingDirectories.Clear();
        }

        string GetSafeFilePath(FullPath path)
        {
            // Makes sure the parent folder exists, so the file call that follows does not fail on
            // a missing directory.
            GetSafeDirPath(path.GetParent());
            return GetFullPath(path);
        }

        string GetSafeDirPath(FullPath path)
        {
            string fullPath = GetFullPath(path);
            if (existingDirectories.Contains(fullPath))
            {
                return fullPath;
            }

            if (!Directory.Exists(fullPath))
            {
                Directory.CreateDirectory(fullPath);
            }

            existingDirectories.Add(fullPath);
            return fullPath;
        }

        string GetFullPath(FullPath path)
        {
            // Internal storage resolves to the ApplicationData special folder; any other storage
            // type uses the external files directory.
            string localized = path.StorageType == StorageType.Internal ? Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) : Application.Context.GetExternalFilesDir(null).AbsolutePath;

            // No sections means the storage root itself; otherwise the root is put in front, so
            // sections a and b become root/a/b.
            if (path.Sections.Count == 0)
            {
                return localized;
            }

            var list = new List<string>(path.Sections);
            list.Insert(0, localized);

            return Path.Combine(list.ToArray());
        }

        public string ReadAllText(FullPath path) => File.ReadAllText(GetSafeFilePath(path));

        public void WriteAllText(FullPath path, string content) => File.WriteAllText(GetSafeFilePath(path), content);

        public void AppendAllText(FullPath path, string content) => File.AppendAllText(GetSafeFilePath(path), content);

        public void CreateDirectory(FullPath path) => GetSafeDirPath(path);

        /// <summary>
        /// Creates the folder first if missing, so a missing folder gives an empty list instead of
        /// an error.
        /// </summary>
        public List<FullPath> GetSubdirectoryPaths(FullPath path) => new DirectoryInfo(GetSafeDirPath(path)).GetDirectories().Select(x => path.Combine(x.Name)).ToList();

        public List<FullPath> GetFilePathsInDir(FullPath path) => new DirectoryInfo(GetSafeDirPath(path)).GetFiles().Select(x => path.Combine(x.Name)).ToList();

        public bool Exists(FullPath path)
        {
            // Files are always checked on disk; folders may be answered from the cache.
            if (path.IsFile)
            {
                return File.Exists(GetFullPath(path));
            }

            string fullPath = GetFullPath(path);

            if (existingDirectories.Contains(fullPath))
            {
                return true;
            }

            return Directory.Exists(fullPath);
        }

        public void Move(FullPath oldPath, FullPath newPath)
        {
            // A file destination has its parent created first; apart from that only
            // folder-to-folder moves are handled, and other pairs do nothing.
            if (newPath.IsFile)
            {
                File.Move(GetFullPath(oldPath), GetSafeFilePath(newPath));
            }
            else if (oldPath.IsDirectory && newPath.IsDirectory)
            {
                // Directory.Move needs the destination parent to exist; the old path and its
                // subfolders leave the cache, and the new one is cached when next used.
                GetSafeDirPath(newPath.GetParent());
                Directory.Move(GetFullPath(oldPath), GetFullPath(newPath));
                ForgetCachedDirectories(GetFullPath(oldPath));
            }
        }

        public void Delete(FullPath path)
        {
            if (path.IsFile)
            {
                string filePath = GetFullPath(path);
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            else
            {
                string folderPath = GetFullPath(path);

                if (Directory.Exists(folderPath))
                {
                    Directory.Delete(folderPath, true);
                }

                // The folder and its subfolders are dropped, so a later write recreates them.
                ForgetCachedDirectories(folderPath);
            }
        }

        void ForgetCachedDirectories(string folderPath)
        {
            // A separator is added to the prefix, so removing data keeps a sibling such as dataX.
            existingDirectories.RemoveWhere(dir => dir == folderPath || dir.StartsWith(folderPath + Path.DirectorySeparatorChar));
        }
    }
}
