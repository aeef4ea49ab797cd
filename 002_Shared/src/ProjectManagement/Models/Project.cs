/*
 * A project by name, with its top-level folders and code files.
 */
using System.Collections.Generic;

namespace Shared.ProjectManagement.Models
{
    public class Project
    {
        public string Name { get; set; }
        public List<ProjectContent> Content { get; set; } = new List<ProjectContent>();
    }
}
