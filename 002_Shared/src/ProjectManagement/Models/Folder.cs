/*
 * A project folder; its Content may hold further folders and code files.
 */
using System.Collections.Generic;

namespace Shared.ProjectManagement.Models
{
    public class Folder : ProjectContent
    {
        public List<ProjectContent> Content { get; set; } = new List<ProjectContent>();
    }
}
