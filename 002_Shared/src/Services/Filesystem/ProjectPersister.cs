/*
 * Writes, deletes and renames project directories through the inherited filesystem. Persist and
 * Delete take a project's JSON. The converter turns each content entry into a Folder or a
 * CodeFile, and GetProjectDirPath finds the directory. Persist and Rename keep LastProjectName
 * pointing at the project that was stored or renamed.
 */
using Newtonsoft.Json;
using Shared.Exceptions;
using Shared.ProjectManagement;
using Shared.ProjectManagement.Models;

namespace Shared.Services.Filesystem {
    /// <summary>
    /// Stores whole projects under ProjectsFolderPath; rename and delete take project names.
    /// </summary>
    public class ProjectPersister : EntityPersister {

        public ProjectPersister(NativeServices nativeServices) : base(nativeServices) { }

        /// <summary>
        /// Writes every folder and file of the project and makes it the last project.
        /// </summary>
        public override void Persist(string entityJson) {
            // Without the converter, content entries would not be read as Folder or CodeFile.
            var project = JsonConvert.DeserializeObject<Project>(entityJson, new ProjectContentJsonConverter());
            var projectDirPath = GetProjectDirPath(project);
            filesystem.CreateDirectory(projectDirPath);
            foreach (var content in project.Content) {
                PersistContentRecursively(content, projectDirPath);
            }
            // Set only after every entry is written, so a failing write leaves the previous last
            // project in place.
            LastProjectName = project.Name;
        }

        public override void Delete(string entityJson) {
            // The whole project JSON is read, and the Project is passed to GetProjectDirPath to
            // find the folder to delete.
            var project = JsonConvert.DeserializeObject<Project>(entityJson, new ProjectContentJsonConverter());
            filesystem.Delete(GetProjectDirPath(project));
        }

        public override void Rename(string oldFullPath, string newFullPath) {
            // Both arguments are project names, wrapped in a Project so GetProjectDirPath can
            // build the directory.
            var oldProjectPath = GetProjectDirPath(new Project { Name = oldFullPath });
            if (!filesystem.Exists(oldProjectPath)) {
                throw new AppException($"Project with name '{oldFullPath}' does not exist, therefore cannot be renamed.");
            }
            var newProjectPath = GetProjectDirPath(new Project { Name = newFullPath });
            // Refusing an existing target keeps another project's directory from being overwritten
            // by the move.
            if (filesystem.Exists(newProjectPath)) {
                throw new FileSystemException($"Target project with name '{newFullPath}' exists, therefore '{oldFullPath}' cannot be renamed.");
            }
            filesystem.Move(oldProjectPath, newProjectPath);
            // Keeps the last-project pointer valid, since GetLastProject would return null for the
            // old, now missing name.
            if (LastProjectName == oldFullPath) {
                LastProjectName = newFullPath;
            }
        }
    }
}
