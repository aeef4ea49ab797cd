/*
 * Serves project bridge calls by delegating to ProjectLoader for reading and to a persister,
 * chosen by entity type, for writing. Failures are turned into FileSystemException with a short
 * context message, and the original exception is kept as the inner exception. Because the async
 * methods throw inside their tasks, the error appears when HandleMethodCallRequest awaits them,
 * and no response is sent. GetProjectList is synchronous and does no wrapping, so its exceptions
 * pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Shared.Exceptions;
using Shared.ProjectManagement.Models;
using Shared.Services;
using Shared.Services.Filesystem;
using Shared.Services.Models;

namespace Shared.Bridge.MethodGroups
{
    public class ProjectMethods : MethodGroup
    {
        /// <summary>
        /// Supplied by the caller and used for reads only; writes go through EntityPersister.
        /// </summary>
        private ProjectLoader projectLoader;

        public ProjectMethods(NativeServices services, ProjectLoader projectLoader) : base(services)
        {
            this.projectLoader = projectLoader;
        }
        
        public async Task<Project> GetLastProject()
        {
            try
            {
                // The load is synchronous inside an async method, so it runs on the caller's
                // thread.
                return projectLoader.GetLastProject();
            }
            catch (Exception ex)
            {
                throw new FileSystemException("Last project cannot be loaded", ex);
            }
        }

        public async Task<Project> GetProject(string projectName)
        {
            try
            {
                return projectLoader.GetProject(projectName);
            }
            catch (Exception ex)
            {
                throw new FileSystemException("Project cannot be loaded", ex);
            }
        }

        public List<string> GetProjectList()
        {
            return this.projectLoader.GetProjectNames();
        }

        public async Task Persist(string entityType, string entityJson)
        {
            try
            {
                // The persister is looked up by the entityType string on every call; a lookup
                // failure for an unknown type is wrapped like a write failure.
                var serializable = EntityPersister.GetPersisterForEntity(entityType, nativeServices);
                serializable.Persist(entityJson);
            }
            catch (Exception ex)
            {
                throw new FileSystemException("Persist error", ex);
            }
        }

        public async Task Delete(string entityType, string entityJson)
        {
            try
            {
                var serializable = EntityPersister.GetPersisterForEntity(entityType, nativeServices);
                serializable.Delete(entityJson);
            }
            catch (Exception ex)
            {
                throw new FileSystemException("Delete error", ex);
            }
        }

        /// <summary>
        /// Identical paths return before any persister lookup, so renaming something to itself
        /// never touches storage.
        /// </summary>
        public async Task Rename(string entityType, string oldFullPath, string newFullPath)
        {
            if (oldFullPath == newFullPath)
                return;

            try
            {
                var serializable = EntityPersister.GetPersisterForEntity(entityType, nativeServices);
                serializable.Rename(oldFullPath, newFullPath);
            }
            catch (FileSystemException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new FileSystemException("Rename error", ex);
            }
        }

        public override async Task HandleMethodCallRequest(CallCommand callCommand, Action<CallCommand, object> respondMethod)
        {
            if (callCommand.MethodGroupName != GetType().Name)
                return;

            switch (callCommand.MethodName)
            {
                case nameof(GetProjectList):
                    // This is the only case that runs without await, and its exceptions are not
                    // converted to FileSystemException.
                    respondMethod(callCommand, GetProjectList());
                    break;
                case nameof(GetLastProject):
                    respondMethod(callCommand, await GetLastProject());
                    break;
                case nameof(GetProject):
                    respondMethod(callCommand, await GetProject(callCommand.Parameters["projectName"]));
                    break;
                case nameof(Persist):
                    await Persist(callCommand.Parameters["entityType"], callCommand.Parameters["entityJson"]);
                    respondMethod(callCommand, null);
                    break;
                case nameof(Delete):
                    await Delete(callCommand.Parameters["entityType"], callCommand.Parameters["entityJson"]);
                    respondMethod(callCommand, null);
                    break;
                case nameof(Rename):
                    await Rename(callCommand.Parameters["entityType"], callCommand.Parameters["oldFullPath"],  callCommand.Parameters["newFullPath"]);
                    respondMethod(callCommand, null);
                    break;
            }
        }
    }
}
