using Android.Views;
using Java.Lang;

namespace RalneRa.WebNativeBridge
{
    // This is only used to disable the long click context menu.
    class LongClickDisabler : Object, View.IOnLongClickListener
    {
        public bool OnLongClick(View v)
        {
            // Returning true consumes the long press, so no context menu appears.
            return true;
        }
    }
}
