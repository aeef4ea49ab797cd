/*
 * Loads projects from disk through the inherited filesystem. ReadContent walks a project's
 * directory depth first. It lists subfolders before code files, each sorted by name, and gives
 * every entry the path of the folder that holds it. GetProject also records the loaded name as
 * LastProjectName, and GetLastProject reads that back.
 */
using Shared.Exceptions;
using Shared.ProjectManagement.Models;
using Shared.Services.Models;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Services.Filesystem {
    /// <summary>
    /// Reads projects back with their folders and files. Loading a project makes it the last
    /// project, which the file and folder persisters and ScriptPreparator work in.
    /// </summary>
    public class ProjectLoader : EntityPersister {

        private readonly string projectRootPath = "(Project)";

        public ProjectLoader(NativeServices nativeServices) : base(nativeServices) { }

        public List<string> GetProjectNames() {
            // Each subdirectory of ProjectsFolderPath counts as a project, listed alphabetically
            // by folder name.
            return filesystem.GetSubdirectoryPaths(ProjectsFolderPath).Select(x => x.Name).OrderBy(x => x).ToList();
        }

        public Project GetProject(string projectName) {
            var projectDirPath = GetProjectDirPath(new Project { Name = projectName });
            if (!filesystem.Exists(projectDirPath)) {
                // A missing project throws here, and LastProjectName then stays as it was.
                throw new FileSystemException($"Project with name '{projectName}' does not exist.");
            }
            var project = new Project { Name = projectName, Content = ReadContent(projectDirPath, projectRootPath) };
            LastProjectName = projectName;
            return project;
        }

        /// <summary>
        /// Null while there is no last project, or when it is gone.
        /// </summary>
        public Project GetLastProject() {
            // This check keeps GetProject from throwing for a last project that was deleted or
            // never set.
            if (string.IsNullOrEmpty(LastProjectName) || !filesystem.Exists(LastProjectDirPath)) {
                return null;
            }
            return GetProject(LastProjectName);
        }

        private List<ProjectContent> ReadContent(FullPath dirPath, string contentPath) {
            var content = new List<ProjectContent>();
            foreach (var subDirPath in filesystem.GetSubdirectoryPaths(dirPath).OrderBy(d => d.Name)) {
                // A child's path extends its parent's, so a folder "levels" at the root gets Path
                // "(Project)" and its own entries get "(Project)/levels".
                var subContent = ReadContent(subDirPath, contentPath + "/" + subDirPath.Name);
                content.Add(new Folder { Path = contentPath, Name = subDirPath.Name, Content = subContent });
            }
            // Only files ending in the code extension are read; other files in the folder are
            // skipped.
            foreach (var filePath in filesystem.GetFilePathsInDir(dirPath).Where(f => f.Name.EndsWith(CodeFile.extension)).OrderBy(f => f.Name)) {
                // Strips the extension, so "main.js" becomes Name "main".
                var name = filePath.Name.Substring(0, filePath.Name.Length - CodeFile.extension.Length);
                content.Add(new CodeFile { Path = contentPath, Name = name, Content = filesystem.ReadAllText(filePath) });
            }
            return content;
        }
    }
}
