/*
 * Builds the JSON shapes the page sends for projects, folders and files, and wraps one entity in a
 * persist call. A project holds a name and a content array, a folder adds its parent path, and a
 * file's content is its script text rather than an array.
 */
using Newtonsoft.Json.Linq;

/// <summary>
/// Projects, folders and files as the page sends them.
/// </summary>
static class ProjectJson
{
    public static JObject Project(string name, params JObject[] content)
    {
        return new JObject { ["name"] = name, ["content"] = new JArray(content) };
    }

    public static JObject Folder(string path, string name, params JObject[] content)
    {
        return new JObject { ["path"] = path, ["name"] = name, ["content"] = new JArray(content) };
    }

    public static JObject File(string path, string name, string content)
    {
        return new JObject { ["path"] = path, ["name"] = name, ["content"] = content };
    }

    public static string Persist(string entityType, JObject entity)
    {
        // The entity goes as serialized text under entityJson, with its kind under entityType.
        return HostRun.Call("ProjectMethods.Persist", "entityType", entityType, "entityJson", entity.ToString());
    }
}
