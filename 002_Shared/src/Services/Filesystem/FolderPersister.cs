/*
 * Handles folders of the current project. Persist deserializes with ProjectContentJsonConverter so
 * nested files and folders are rebuilt, then writes the whole tree via PersistContentRecursively.
 * Delete removes the folder at the entity's Path and Name only if it exists, so a missing folder
 * is ignored without error. Rename mirrors the file version on the raw paths, with no extension
 * added, throwing when the source is missing or the target exists.
 */
using Newtonsoft.Json;
using Shared.Exceptions;
using Shared.ProjectManagement;
using Shared.ProjectManagement.Models;
using Shared.Services.Models;

namespace Shared.Services.Filesystem {
    public class FolderPersister : EntityPersister {

        public FolderPersister(NativeServices nativeServices) : base(nativeServices) { }

        public override void Persist(string entityJson) {
            var folder = JsonConvert.DeserializeObject<Folder>(entityJson, new ProjectContentJsonConverter());
            PersistContentRecursively(folder, LastProjectDirPath);
        }

        public override void Delete(string entityJson) {
            var realPath = GetRealPathOfEntity(entityJson);
            if (filesystem.Exists(realPath)) {
                filesystem.Delete(realPath);
            }
        }

        public override void Rename(string oldFullPath, string newFullPath) {
            var oldFolderPath = GetContentRealPath(LastProjectDirPath, oldFullPath);
            if (!filesystem.Exists(oldFolderPath)) {
                throw new AppException($"Folder with name '{oldFullPath}' does not exist, therefore cannot be renamed.");
            }
            var newFolderPath = GetContentRealPath(LastProjectDirPath, newFullPath);
            if (filesystem.Exists(newFolderPath)) {
                throw new FileSystemException($"Target folder with name '{newFullPath}' exists, therefore '{oldFullPath}' cannot be renamed.");
            }
            filesystem.Move(oldFolderPath, newFolderPath);
        }

        private FullPath GetRealPathOfEntity(string entityJson) {
            // Deserialized without ProjectContentJsonConverter; only Path and Name are read
            // afterwards.
            var entity = JsonConvert.DeserializeObject<Folder>(entityJson);
            return GetContentRealPath(LastProjectDirPath, entity.Path, entity.Name);
        }
    }
}
