using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shared.ProjectManagement.Models;

namespace Shared.ProjectManagement
{
    /// <summary>
    /// Reads a project content as a folder when its "content" is a list, and as a code file when it
    /// is text.
    /// </summary>
    public class ProjectContentJsonConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ProjectContent);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var json = JObject.Load(reader);
            var content = json.GetValue("content", StringComparison.OrdinalIgnoreCase);
            ProjectContent result = content is JArray ? new Folder() : (ProjectContent)new CodeFile();
            serializer.Populate(json.CreateReader(), result);
            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
