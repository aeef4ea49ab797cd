using Android.App;
using Android.OS;
using Firebase.Analytics;
using System.Collections.Generic;

namespace RalneRa.Services.AnalyticServices
{
    /// <summary>
    /// Sends events and the user id to Firebase Analytics; properties go as a bundle of strings.
    /// </summary>
    public class FirebaseAnalyticsService
    {
        readonly FirebaseAnalytics firebaseAnalytics = FirebaseAnalytics.GetInstance(Application.Context);

        public void LogEvent(string name)
        {
            firebaseAnalytics.LogEvent(name, null);
        }

        public void LogEvent(string name, Dictionary<string, string> properties)
        {
            var bundle = new Bundle();
            foreach (var property in properties)
            {
                bundle.PutString(property.Key, property.Value);
            }
            firebaseAnalytics.LogEvent(name, bundle);
        }

        public void SetUserId(string id)
        {
            firebaseAnalytics.SetUserId(id);
        }
    }
}
