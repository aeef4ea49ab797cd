// Stand-in for Android.App: the application, activities and their lifecycle as the host drives it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; internal set; }

        internal static string ExternalFilesPath { get; set; }

        internal static ClipboardManager Clipboard { get; set; }
    }

    public class Activity : Context
    {
        private readonly object uiThread = new object();
        private readonly Dictionary<int, View> views = new Dictionary<int, View>();

        internal AndroidHost Host { get; set; }

        public bool IsFinishing { get; private set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnResume()
        {
        }

        protected internal virtual void OnPause()
        {
        }

        protected internal virtual void OnDestroy()
        {
        }

        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        /// <summary>
        /// Inflates the layout whose id Resource.designer.cs gives, from the Resources folder
        /// copied beside the built app: each element with an android:id becomes its view.
        /// </summary>
        public void SetContentView(int layoutResID)
        {
            var resource = GetType().Assembly.GetTypes().First(t => t.Name == "Resource");
            var layoutName = ResourceName(resource, "Layout", layoutResID);
            var layout = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "layout", layoutName + ".xml"));
            XNamespace android = "http://schemas.android.com/apk/res/android";
            foreach (var element in layout.Descendants().Where(e => e.Attribute(android + "id") != null))
            {
                var viewType = typeof(View).Assembly.GetTypes().First(t => t.Name == element.Name.LocalName && typeof(View).IsAssignableFrom(t));
                var view = (View)Activator.CreateInstance(viewType, this);
                view.Id = ResourceId(resource, "Id", element.Attribute(android + "id").Value.Split('/').Last());
                views[view.Id] = view;
            }
        }

        public T FindViewById<T>(int id) where T : View
        {
            return views.TryGetValue(id, out var view) ? (T)view : null;
        }

        internal IEnumerable<View> Views => views.Values;

        /// <summary>
        /// One thread at a time runs UI work, as on Android's single UI thread.
        /// </summary>
        public void RunOnUiThread(Action action)
        {
            // Unlike Android, which posts the action to the UI thread when called from another
            // thread, this runs it at once on the calling thread, under a lock that the same
            // thread can re-enter.
            lock (uiThread)
            {
                action();
            }
        }

        public void StartActivity(Intent intent)
        {
            // Only prints the intent; no other activity is started.
            Console.WriteLine("intent: " + intent);
        }

        /// <summary>
        /// Another app's screen answers for the result, where the host has one for the intent's
        /// action; with none the result is Canceled.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Console.WriteLine("intent for result " + requestCode + ": " + intent);
            var answer = Host != null && Host.ResultScreens.TryGetValue(intent.Action, out var screen)
                ? screen(intent)
                : Tuple.Create(Result.Canceled, (Intent)null);
            // OnActivityResult runs before this method returns, whereas Android delivers it later,
            // after the other screen closes.
            RunOnUiThread(() => OnActivityResult(requestCode, answer.Item1, answer.Item2));
        }

        public void Finish()
        {
            // Android would go on to pause and destroy the activity; this stub only marks it and
            // tells the host, so OnDestroy is never called.
            IsFinishing = true;
            Host?.OnFinished();
        }

        private static string ResourceName(Type resource, string kind, int id)
        {
            return resource.GetNestedType(kind).GetFields().First(f => f.IsLiteral && (int)f.GetRawConstantValue() == id).Name;
        }

        private static int ResourceId(Type resource, string kind, string name)
        {
            return (int)resource.GetNestedType(kind).GetField(name).GetRawConstantValue();
        }
    }
}
