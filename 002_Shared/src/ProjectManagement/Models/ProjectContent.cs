namespace Shared.ProjectManagement.Models
{
    /// <summary>
    /// A folder or a code file of a project. Path is the folder that holds it, from the project's
    /// root "(Project)", e.g. "(Project)/levels".
    /// </summary>
    public class ProjectContent
    {
        public string Path { get; set; }
        public string Name { get; set; }
    }
}
