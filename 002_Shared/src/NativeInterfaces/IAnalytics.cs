/*
 * Analytics sink contract: turn tracking on or off, record named events or errors with optional
 * string properties, and tag data with a user id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Shared.NativeInterfaces
{
    public interface IAnalytics
    {
        Task SetEnabledAsync(bool enabled);
        void TrackEvent(string name);
        void TrackEvent(string name, Dictionary<string, string> properties);
        void TrackError(Exception ex);
        void TrackError(Exception ex, Dictionary<string, string> properties);
        void SetUserId(string userId);
    }
}
