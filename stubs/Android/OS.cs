// Stand-in for Android.OS: a bundle of named values.
using System.Collections.Generic;
using System.Linq;

namespace Android.OS
{
    public interface IParcelable
    {
    }

    public class Bundle : Java.Lang.Object
    {
        /// <summary>
        /// This holds strings only, where Android's Bundle takes many value types.
        /// </summary>
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public void PutString(string key, string value)
        {
            values[key] = value;
        }

        public string GetString(string key)
        {
            return values.TryGetValue(key, out var value) ? value : null;
        }

        public override string ToString()
        {
            return "Bundle[{" + string.Join(", ", values.Select(x => x.Key + "=" + x.Value)) + "}]";
        }
    }
}
