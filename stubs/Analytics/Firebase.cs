// Stand-in for Firebase Analytics: prints what it gets.
using System;
using Android.Content;
using Android.OS;

namespace Firebase.Analytics
{
    public class FirebaseAnalytics
    {
        private static readonly FirebaseAnalytics instance = new FirebaseAnalytics();

        /// <summary>
        /// The context is ignored here, and events are printed rather than sent to Firebase.
        /// </summary>
        public static FirebaseAnalytics GetInstance(Context context)
        {
            return instance;
        }

        public void LogEvent(string name, Bundle parameters)
        {
            Console.WriteLine("firebase: event " + name + (parameters == null ? "" : " " + parameters));
        }

        public void SetUserId(string id)
        {
            Console.WriteLine("firebase: user id " + id);
        }
    }
}
