/*
 * Maps project entities received as JSON onto files and folders under a per-user Projects
 * directory on external storage, and serves as the base for the file, folder, script and
 * simulation services. The current project name lives in a static cache backed by a text file, and
 * content paths resolve relative to that project's folder. GetPersisterForEntity picks a subclass
 * by entity type name; the base Persist, Delete and Rename do nothing. Names and path sections
 * resolved through GetContentRealPath and GetProjectDirPath go through EnsureSectionsStayInside,
 * which rejects ".." and any section containing a slash or backslash.
 */
using Newtonsoft.Json;
using Shared.Exceptions;
using Shared.NativeInterfaces;
using Shared.ProjectManagement.Models;
using Shared.Services.Models;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Services.Filesystem {
    public class EntityPersister : NativeServiceUser {

        protected IFilesystem filesystem;
        /// <summary>
        /// Static, so one value applies to every persister; it picks the per-user folder and starts
        /// as "default" until assigned.
        /// </summary>
        public static string UserId { get; set; } = "default";

        public EntityPersister(NativeServices nativeServices) : base(nativeServices) {
            filesystem = nativeServices.Filesystem;
        }
        /// <summary>
        /// Shared by all instances; null means the cache file has not been read yet in this
        /// process.
        /// </summary>
        private static string lastProjectName = null;
        private static bool lastProjectCacheChecked = false;
        public string LastProjectName {
            get {
                // Reads the cache file only on first access; later reads come from the static
                // field without touching storage.
                if (lastProjectName == null) { lastProjectName = filesystem.ReadAllText(LastProjectCachePath); }
                return lastProjectName;
            }
            set {
                // Writes through to the cache file so the name is found again after a restart.
                lastProjectName = value;
                filesystem.WriteAllText(LastProjectCachePath, lastProjectName);
            }
        }

        public FullPath LastProjectDirPath {
            get {
                // For example, UserId "default" and project "Demo" give
                // External/default/Projects/Demo.
                return ProjectsFolderPath.Combine(LastProjectName);
            }
        }

        private FullPath LastProjectCachePath {
            get {
                var path = FullPath.FromSections(StorageType.External, "lastProjectName.txt");
                // Creates an empty cache file when it is missing; the flag is only set after
                // creating it, so when the file already exists the Exists check runs on every
                // access.
                if (!lastProjectCacheChecked && !filesystem.Exists(path)) {
                    filesystem.WriteAllText(path, "");
                    lastProjectCacheChecked = true;
                }
                return path;
            }
        }

        public FullPath ProjectsFolderPath {
            get {
                return FullPath.FromSections(StorageType.External, UserId, "Projects");
            }
        }

        /// <summary>
        /// Default no-ops; FilePersister and FolderPersister override these, while ScriptPreparator
        /// and SimulationRunner inherit them unchanged.
        /// </summary>
        public virtual void Persist(string entityJson) { }

        public virtual void Delete(string entityJson) { }

        public virtual void Rename(string oldFullPath, string newFullPath) { }

        /// <summary>
        /// Matches the exact strings "project", "file" and "folder"; any other value, including
        /// other casing, throws AppException.
        /// </summary>
        public static EntityPersister GetPersisterForEntity(string entityTypeName, NativeServices nativeServices) {
            switch (entityTypeName) {
                case "project": return new ProjectPersister(nativeServices);
                case "file": return new FilePersister(nativeServices);
                case "folder": return new FolderPersister(nativeServices);
            }
            throw new AppException($"EntityPersister.GetPersisterForEntity cannot recognize entity type '{entityTypeName}'.");
        }

        //========================================== protected helper methods

        protected void PersistContentRecursively(ProjectContent content, FullPath projectDirPath) {
            // Writes a tree depth-first, creating each folder before its children; every child
            // resolves against the project root from its own Path rather than from the parent's
            // directory.
            var contentRealPath = GetContentRealPath(projectDirPath, content.Path, content.Name);
            if (content is Folder) {
                var folder = (Folder)content;
                filesystem.CreateDirectory(contentRealPath);
                foreach (var subContent in folder.Content) {
                    PersistContentRecursively(subContent, projectDirPath);
                }
            }
            if (content is CodeFile) {
                var file = (CodeFile)content;
                // Edits the path returned by GetContentRealPath in place; Combine returns a copy,
                // so projectDirPath keeps its sections.
                contentRealPath.Sections[contentRealPath.Sections.Count - 1] += CodeFile.extension;
                filesystem.WriteAllText(contentRealPath, file.Content);
            }
        }

        /// <summary>
        /// Checks the name, then joins project dir, content dir sections and name; for example Path
        /// "(Project)/src" and Name "Main" give &lt;projectDir&gt;/src/Main.
        /// </summary>
        protected FullPath GetContentRealPath(FullPath projectDirPath, string contentPath, string contentName) {
            EnsureSectionsStayInside(new[] { contentName });
            var environmentDependentProjectRelativeContentDirPath = GetEnvironmentDependentContentPath(contentPath);
            if (environmentDependentProjectRelativeContentDirPath.Sections.Count > 0) {
                return projectDirPath.Combine(environmentDependentProjectRelativeContentDirPath).Combine(contentName);
            }
            return projectDirPath.Combine(contentName);
        }

        /// <summary>
        /// For a full content path that already ends in the entity name, as Rename passes; only the
        /// sections split from that path are checked.
        /// </summary>
        protected FullPath GetContentRealPath(FullPath projectDirPath, string contentFullPath) {
            var environmentDependentProjectRelativeContentDirPath = GetEnvironmentDependentContentPath(contentFullPath);
            return projectDirPath.Combine(environmentDependentProjectRelativeContentDirPath);
        }

        private FullPath GetEnvironmentDependentContentPath(string contentPath) {
            // strips away the "(Project)" prefix from path, since in this Android environment, project folders are at root path
            var environmentDependentPathString = contentPath.StartsWith("(Project)") ? contentPath.Substring("(Project)".Length) : contentPath;
            // make sure that starting slash is stripped away if it's the first character
            if (environmentDependentPathString.StartsWith("/")) { environmentDependentPathString = environmentDependentPathString.Substring(1); }
            // Splits on '/' after trimming; "(Project)/a/b" ends up as sections ["a", "b"].
            var relativePath = FullPath.FromRelPath(StorageType.External, environmentDependentPathString, '/');
            EnsureSectionsStayInside(relativePath.Sections);
            return relativePath;
        }

        private static void EnsureSectionsStayInside(IEnumerable<string> sections) {
            foreach (var section in sections) {
                // Null sections are skipped rather than rejected.
                if (section == null) { continue; }
                // Only ".." and embedded separators are refused; "." and empty sections pass.
                if (section == ".." || section.IndexOfAny(new[] { '/', '\\' }) >= 0) {
                    throw new FileSystemException($"Path section '{section}' is not allowed.");
                }
            }
        }

        protected FullPath GetProjectDirPath(Project project) {
            return GetProjectDirPath(project.Name);
        }

        private FullPath GetProjectDirPath(string projectName) {
            EnsureSectionsStayInside(new[] { projectName });
            return ProjectsFolderPath.Combine(projectName);
        }

    }
}
