/*
 * Serves user bridge calls: loading and saving the user JSON file, exposing tracking settings,
 * storing recorded events and logging analytics events. Loading or saving a user also sets the
 * static EntityPersister.UserId and the analytics user id from the JSON "id" field. Later
 * persistence therefore depends on one of these having run first. User files live in internal
 * storage under a name built from the auth id, which is validated first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Shared.Exceptions;
using Shared.Services;
using Shared.Services.Filesystem;
using Shared.Services.Models;

namespace Shared.Bridge.MethodGroups
{
    public class UserMethods : MethodGroup
    {
        private UsageTracker usageTracker;
        
        public UserMethods(NativeServices nativeServices, UsageTracker usageTracker) : base(nativeServices)
        {
            this.usageTracker = usageTracker;
        }

        public string GetUser(string authId)
        {
            try
            {   
                // An invalid authId throws ArgumentException inside the try, so callers see it as
                // a FileSystemException.
                FullPath fullPath = GetUserFilePath(authId);
                
                if (!nativeServices.Filesystem.Exists(fullPath))
                    return null;

                string userJson = nativeServices.Filesystem.ReadAllText(fullPath);

                // Parsing happens before returning, so a corrupt file fails the whole call instead
                // of returning unreadable text.
                EntityPersister.UserId = JObject.Parse(userJson).Value<string>("id");
                nativeServices.Analytics.SetUserId(EntityPersister.UserId);

                return userJson;
            }
            catch (Exception ex)
            {
                throw new FileSystemException("User loading error", ex);
            }
        }
        
        public void PersistUser(string userJson)
        {
            try
            {
                JObject json = JObject.Parse(userJson);
                // The file name comes from the JSON's own "authId" field, not from a separate
                // parameter.
                string authId = json.Value<string>("authId");
                
                FullPath fullPath = GetUserFilePath(authId);
                // The original text is written unchanged; UserId is set only after the write
                // succeeds, so a failed write leaves the previous id in place.
                nativeServices.Filesystem.WriteAllText(fullPath, userJson);

                EntityPersister.UserId = json.Value<string>("id");
                nativeServices.Analytics.SetUserId(EntityPersister.UserId);
            }
            catch (Exception ex)
            {
                throw new FileSystemException("User persistion error", ex);
            }
        }
        
        public async Task<string> GetEnabledTrackingMethods()
        {
            return usageTracker.GetEnabledTrackingMethods();
        }

        public void SaveRecordedEvents(string json)
        {
            this.usageTracker.PersistSessionPartFragment(json);
        }

        /// <summary>
        /// A null or empty payload sends the event without properties. A payload starting with "{"
        /// becomes one property per top-level key. Any other payload is stored under the key
        /// "payload"; for example, "level5" gives {payload: level5}.
        /// </summary>
        public void LogEvent(string tag, string payload)
        {
            if (string.IsNullOrEmpty(payload))
            {
                this.nativeServices.Analytics.TrackEvent(tag);
                return;
            }
            
            Dictionary<string, string> valueMap = new Dictionary<string, string>();
            
            if (payload.StartsWith("{"))
            {
                // A "{" payload that is not valid JSON throws; a null value stays null.
                foreach (KeyValuePair<string, object> keyValuePair in JObject.Parse(payload).ToObject<Dictionary<string, object>>().ToList())
                {
                    // Non-null values are turned into text with ToString; for example, {"score":3}
                    // gives score = "3". Dictionary.Add throws on a duplicate key, but top-level
                    // keys parsed into a dictionary are already distinct.
                    valueMap.Add(keyValuePair.Key, keyValuePair.Value?.ToString());
                }
            }
            else
            {
                valueMap.Add("payload", payload);
            }
            
            this.nativeServices.Analytics.TrackEvent(tag, valueMap);
        }
        
        public override async Task HandleMethodCallRequest(CallCommand callCommand, Action<CallCommand, object> respondMethod)
        {
            if (callCommand.MethodGroupName != GetType().Name)
                return;

            switch (callCommand.MethodName)
            {
                case nameof(GetUser):
                    // The parameter key is "id", but the value is used as the auth id to build the
                    // file name.
                    respondMethod(callCommand, GetUser(callCommand.Parameters["id"]));
                    break;
                case nameof(PersistUser):
                    PersistUser(callCommand.Parameters["userJson"]);
                    respondMethod(callCommand, null);
                    break;
                case nameof(GetEnabledTrackingMethods):
                    respondMethod(callCommand, await GetEnabledTrackingMethods());
                    break;
                case nameof(SaveRecordedEvents):
                    SaveRecordedEvents(callCommand.Parameters["recordedEvents"]);
                    respondMethod(callCommand, null);
                    break;
                case nameof(LogEvent):
                    LogEvent(callCommand.Parameters["tag"], callCommand.Parameters["payload"]);
                    respondMethod(callCommand, null);
                    break;
            }
        }

        private FullPath GetUserFilePath(string authId)
        {
            // The explicit '/' and '\' check is needed because GetInvalidFileNameChars varies by
            // platform and omits '\' on Unix-like systems. A null authId passes the check and
            // yields user_.json. For example, "abc" maps to user_abc.json, while "a/b" is
            // rejected.
            if (authId != null
                && (authId.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0
                    || authId.IndexOfAny(new[] { '/', '\\' }) >= 0))
            {
                throw new ArgumentException("Invalid user id", nameof(authId));
            }

            return FullPath.FromSections(StorageType.Internal, $"user_{authId}.json");
        }
    }
}
