// Stand-in for Android.Views: views, keys and key events.
using System;
using Android.Content;

namespace Android.Views
{
    public enum Keycode
    {
        Back = 4,
    }

    public enum KeyEventActions
    {
        Down = 0,
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; private set; }
        public Keycode KeyCode { get; private set; }

        /// <summary>
        /// Reads a name such as "KEYCODE_BACK".
        /// </summary>
        public static Keycode KeyCodeFromString(string symbolicName)
        {
            // An unknown name throws here, where Android returns KEYCODE_UNKNOWN.
            return (Keycode)Enum.Parse(typeof(Keycode), symbolicName.Replace("KEYCODE_", "").Replace("_", ""), true);
        }
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }
        public int Id { get; set; }
        public bool LongClickable { get; set; } = true;
        public Android.Graphics.Color BackgroundColor { get; private set; }
        public IOnLongClickListener OnLongClickListener { get; private set; }

        public void SetBackgroundColor(Android.Graphics.Color color)
        {
            BackgroundColor = color;
        }

        public void SetOnLongClickListener(IOnLongClickListener listener)
        {
            // Android also makes the view long-clickable here, but this stub leaves LongClickable
            // unchanged.
            OnLongClickListener = listener;
        }

        public interface IOnLongClickListener
        {
            bool OnLongClick(View v);
        }
    }
}
