/*
 * Storage-relative path value made of a storage type and an ordered list of name sections.
 * Instances come only from the two factories, and Combine and GetParent clone the list before
 * changing it, so the receiver keeps its sections; Sections itself is still a mutable list callers
 * can edit in place. FromRelPath and the string Combine trim separators from both ends before
 * splitting, so "/a/b/" with '/' gives ["a", "b"], while a doubled separator inside yields an
 * empty section.
 */
using Shared.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Services.Models {

    public class FullPath {

        public static FullPath FromSections(StorageType storageType, params string[] relativePathSections) {
            // ToList copies the params array, so the path does not share it with the caller.
            return new FullPath(storageType, relativePathSections.ToList());
        }

        public static FullPath FromRelPath(StorageType targetStorageType, string relativePath, char separator) {
            relativePath = relativePath.Trim(separator);
            return new FullPath(targetStorageType, relativePath.Split(separator).ToList());
        }

        private FullPath(StorageType storageType, List<string> sections) {
            StorageType = storageType;
            Sections = sections;
        }

        public StorageType StorageType { get; private set; }

        public List<string> Sections { get; private set; }

        public bool IsFile {
            get {
                // A last section containing a dot counts as a file, so a folder named "v1.2" reads
                // as a file; with no sections Last throws.
                return Sections.Last().Contains(".");
            }
        }

        public bool IsDirectory {
            get {
                return !IsFile;
            }
        }

        public string Name {
            get {
                // Unlike IsFile, an empty section list gives an empty name instead of throwing.
                if (Sections.Count <= 0) { return string.Empty; }
                return Sections.Last();
            }
        }

        public FullPath Combine(params string[] relativePathSections) {
            var combined = Clone();
            combined.Sections.AddRange(relativePathSections);
            return combined;
        }

        public FullPath Combine(string relativePath, char separator) {
            relativePath = relativePath.Trim(separator);
            var combined = Clone();
            combined.Sections.AddRange(relativePath.Split(separator).ToList());
            return combined;
        }

        public FullPath Combine(FullPath other) {
            var combined = Clone();
            combined.Sections.AddRange(other.Sections);
            return combined;
        }

        public FullPath GetParent() {
            var parent = Clone();
            if (parent.Sections.Count == 0) {
                // A path with no sections has no parent.
                throw new FileSystemException("FullPath does not have a valid parent.");
            }
            parent.Sections.RemoveAt(parent.Sections.Count - 1);
            return parent;
        }

        public FullPath Clone() {
            return new FullPath(StorageType, new List<string>(Sections));
        }
    }
}
