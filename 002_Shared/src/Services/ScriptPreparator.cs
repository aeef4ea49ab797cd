/*
 * Collects the text of every file under the current project folder into one list, used as script
 * input. The walk is depth-first, handling subdirectories before files at each level, both sorted
 * by name, so scripts in a subfolder come before files beside it and repeated calls give the same
 * order.
 */
using Shared.ProjectManagement.Models;
using Shared.Services.Filesystem;
using Shared.Services.Models;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Services {

    public class ScriptPreparator : EntityPersister {

        public ScriptPreparator(NativeServices nativeServices) : base(nativeServices) { }

        public List<string> GetAllScriptsOfProject() {
            var scriptList = new List<string>();
            AddScriptsInDirectory(LastProjectDirPath, ref scriptList);
            return scriptList;
        }

        private void AddScriptsInDirectory(FullPath dir, ref List<string> scriptList) {
            foreach (var subDirPath in filesystem.GetSubdirectoryPaths(dir).OrderBy(d => d.Name)) {
                AddScriptsInDirectory(subDirPath, ref scriptList);
            }
            foreach (var filePath in filesystem.GetFilePathsInDir(dir).OrderBy(f => f.Name)) {
                scriptList.Add(filesystem.ReadAllText(filePath));
            }
        }
    }
}
