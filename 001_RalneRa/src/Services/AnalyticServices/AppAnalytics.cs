/*
 * Sends analytics calls to two services: App Center gets events and errors, and the injected
 * Firebase service gets events and the user id. App Center is started in the constructor, so its
 * tracking calls depend on an instance having been built first.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Shared.NativeInterfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalneRa.Services.AnalyticServices
{
    class AppAnalytics : IAnalytics
    {
        readonly FirebaseAnalyticsService firebaseAnalytics; 
        public AppAnalytics(FirebaseAnalyticsService firebaseAnalytics)
        {
            this.firebaseAnalytics = firebaseAnalytics;
            // Starts both the Analytics and Crashes modules, which the event and error methods
            // below use.
            AppCenter.Start("APPCENTER_APP_SECRET", typeof(Analytics), typeof(Crashes));
        }

        public async Task SetEnabledAsync(bool enabled)
        {
            // Only App Center is toggled; Firebase logging is unaffected.
            await AppCenter.SetEnabledAsync(enabled);
        }

        public void TrackEvent(string name)
        {
            Analytics.TrackEvent(name);
            // Only the Firebase name has spaces replaced, so "Sign In" reaches Firebase as
            // "Sign_In" but App Center unchanged.
            firebaseAnalytics.LogEvent(name.Replace(" ", "_"));
        }

        public void TrackEvent(string name, Dictionary<string, string> properties)
        {
            Analytics.TrackEvent(name, properties);
            firebaseAnalytics.LogEvent(name.Replace(" ", "_"), properties);
        }

        public void TrackError(Exception ex)
        {
            // Errors go to App Center only.
            Crashes.TrackError(ex);
        }

        public void TrackError(Exception ex, Dictionary<string, string> properties)
        {
            Crashes.TrackError(ex, properties);
        }

        public void SetUserId(string userId)
        {
            firebaseAnalytics.SetUserId(userId);
        }
    }
}
