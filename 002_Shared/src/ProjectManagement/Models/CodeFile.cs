namespace Shared.ProjectManagement.Models
{
    /// <summary>
    /// A script; Name is without the extension, which only the stored file carries.
    /// </summary>
    public class CodeFile : ProjectContent
    {
        public static readonly string extension = ".js";

        public string Content { get; set; }

        public string NameWithExtension => Name + extension;
    }
}
