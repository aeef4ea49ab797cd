// Stand-in for App Center (analytics and crashes): prints what it gets while it is started and
// enabled.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        internal static bool Running { get; private set; }
        private static bool enabled = true;

        /// <summary>
        /// appSecret is ignored here, and events only print to the console; real App Center uses
        /// the secret to send data to the app's account.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Running = true;
            Console.WriteLine("appcenter: started " + string.Join(", ", services.Select(s => s.Name)));
        }

        public static Task SetEnabledAsync(bool enabled)
        {
            AppCenter.enabled = enabled;
            return Task.CompletedTask;
        }

        internal static void Print(string what, IDictionary<string, string> properties)
        {
            if (!Running || !enabled)
                return;
            var text = properties == null ? "" : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
            Console.WriteLine("appcenter: " + what + text);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            AppCenter.Print("event " + name, properties);
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            AppCenter.Print("error " + exception.GetType().Name + ": " + exception.Message.Replace("\n", "\\n"), properties);
        }
    }
}
