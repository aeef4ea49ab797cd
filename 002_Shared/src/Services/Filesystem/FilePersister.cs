/*
 * Handles single code files of the current project. Persist and Delete deserialize a CodeFile,
 * resolve Path plus NameWithExtension under LastProjectDirPath, then write or delete it. Rename
 * takes full content paths without extension, appends CodeFile.extension to both, and moves the
 * file only when the source exists and the target does not.
 */
using Newtonsoft.Json;
using Shared.Exceptions;
using Shared.ProjectManagement.Models;

namespace Shared.Services.Filesystem {

    public class FilePersister : EntityPersister {

        public FilePersister(NativeServices nativeServices) : base(nativeServices) { }

        public override void Persist(string entityJson) {
            var file = JsonConvert.DeserializeObject<CodeFile>(entityJson);
            var contentRealPath = GetContentRealPath(LastProjectDirPath, file.Path, file.NameWithExtension);
            filesystem.WriteAllText(contentRealPath, file.Content);
        }

        public override void Delete(string entityJson) {
            var file = JsonConvert.DeserializeObject<CodeFile>(entityJson);
            var contentRealPath = GetContentRealPath(LastProjectDirPath, file.Path, file.NameWithExtension);
            filesystem.Delete(contentRealPath);
        }

        public override void Rename(string oldFullPath, string newFullPath) {
            var oldFilePath = GetContentRealPath(LastProjectDirPath, oldFullPath + CodeFile.extension);
            if (!filesystem.Exists(oldFilePath)) {
                throw new AppException($"File with name '{oldFullPath}' does not exist, therefore cannot be renamed.");
            }
            var newFilePath = GetContentRealPath(LastProjectDirPath, newFullPath + CodeFile.extension);
            if (filesystem.Exists(newFilePath)) {
                // Refuses to overwrite an existing target; this case throws FileSystemException,
                // whereas a missing source throws AppException.
                throw new FileSystemException($"Target file with name '{newFullPath}' exists, therefore '{oldFullPath}' cannot be renamed.");
            }
            filesystem.Move(oldFilePath, newFilePath);
        }
    }
}
