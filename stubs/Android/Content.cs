// Stand-in for Android.Content: contexts, intents, the clipboard and the app's assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ClipboardService = "clipboard";

        public Context ApplicationContext => Application.Context;

        public Res.AssetManager Assets { get; } = new Res.AssetManager();

        /// <summary>
        /// The app's external files folder, named by the host's setting; type is ignored.
        /// </summary>
        public Java.IO.File GetExternalFilesDir(string type)
        {
            Directory.CreateDirectory(Application.ExternalFilesPath);
            return new Java.IO.File(Application.ExternalFilesPath);
        }

        public object GetSystemService(string name)
        {
            // Every service name other than the clipboard gives null in this stub, unlike Android,
            // which returns the named system service.
            return name == ClipboardService ? Application.Clipboard : null;
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        private string type;

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri) : this(action)
        {
            Data = uri;
        }

        public string Action { get; private set; }
        public Android.Net.Uri Data { get; private set; }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.extras[ExtraIntent] = target;
            chooser.extras[ExtraTitle] = title;
            return chooser;
        }

        public Intent SetType(string type)
        {
            // Android's setType also clears any data URI the intent holds; this stub keeps Data.
            this.type = type;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, Android.OS.IParcelable value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            return extras.TryGetValue(name, out var value) ? value as string : null;
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return extras.TryGetValue(name, out var value) && value is int number ? number : defaultValue;
        }

        /// <summary>
        /// One line, as Android writes an intent; line breaks in extras show as \n.
        /// </summary>
        public override string ToString()
        {
            var parts = new List<string> { "act=" + Action };
            if (Data != null)
                parts.Add("dat=" + Data);
            if (type != null)
                parts.Add("typ=" + type);
            if (extras.Count > 0)
                parts.Add("extras={" + string.Join(", ", extras.Select(x => x.Key + "=" + x.Value)) + "}");
            return ("Intent { " + string.Join(" ", parts) + " }").Replace("\n", "\\n");
        }
    }

    public class ClipData : Java.Lang.Object
    {
        private ClipData(string label, string text)
        {
            Label = label;
            Text = text;
        }

        public string Label { get; private set; }
        public string Text { get; private set; }

        public static ClipData NewPlainText(string label, string text)
        {
            return new ClipData(label, text);
        }
    }

    public class ClipboardManager : Java.Lang.Object
    {
        private ClipData primaryClip;

        public event EventHandler PrimaryClipChanged;

        public ClipData PrimaryClip
        {
            get { return primaryClip; }
            set
            {
                primaryClip = value;
                PrimaryClipChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool HasText => primaryClip?.Text != null;

        public string Text => primaryClip?.Text;
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// Reads the app's assets from the Assets folder copied beside the built app.
    /// </summary>
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024,
    }
}
