/*
 * Records usage events to files under UsageData on external storage and uploads them to the
 * backend as manifest and recording pairs. Each session part is keyed by a UTC timestamp:
 * fragments are appended to <time>_rec.json and a <time>_manifest.json is written beside it, and
 * an upload posts the manifest first, then the compressed recording under a fresh recordingId.
 * UploadSessionPart rolls over to a new timestamp before uploading the finished part, and pairs
 * left from earlier parts are uploaded oldest first, with unpaired files deleted. With enabled
 * initialized to false, every public method returns early or reports tracking off.
 */
using Newtonsoft.Json;
using Shared.Bridge;
using Shared.Exceptions;
using Shared.Services.Filesystem;
using Shared.Services.Models;
using System;
using System.Linq;
using System.Text;
using System.Threading;

namespace Shared.Services {
    public class UsageTracker : BackendUser {
        /// <summary>
        /// One id per tracker instance, written lowercase into the manifest of each of its parts.
        /// </summary>
        private readonly Guid sessionId = Guid.NewGuid();
        /// <summary>
        /// Starts signaled; UploadSessionPart resets it and then waits up to 2 s, and
        /// PersistSessionPartFragment sets it, so a fragment arriving in that window ends the wait
        /// early.
        /// </summary>
        private readonly ManualResetEvent eventsCameAfterPause = new ManualResetEvent(true);
        /// <summary>
        /// Once UsageData holds this many files of either kind, GetEnabledTrackingMethods reports
        /// tracking off.
        /// </summary>
        private readonly int maxRecordingsCacheFileCount = 20;

        private readonly bool enabled = false; // if this is false, UsageTracker will do nothing and tracking methods will return false

        /// <summary>
        /// Counts fragments in the current part; a nonzero value makes the next fragment start with
        /// a comma.
        /// </summary>
        private long sessionPartFragmentsInCurrentPart = 0;
        /// <summary>
        /// Identifies the current part; its formatted string prefixes both file names, and files
        /// carrying it are skipped by UploadAllFilesExceptCurrent.
        /// </summary>
        private DateTime recordingFileTimestamp = DateTime.UtcNow;
        /// <summary>
        /// Zero-padded and 23 characters long, so every prefix has the same width and
        /// FilesHaveSameTimeString can cut exactly that many characters.
        /// </summary>
        private readonly string timeFormat = "yyyy_MM_dd_HH_mm_ss_fff";
        /// <summary>
        /// Becomes true once the current part's manifest holds a user id other than "default";
        /// until then each fragment rebuilds and rewrites the manifest.
        /// </summary>
        private bool alreadySavedSessionPartForUserId;
        private RecordedEventsManifest sessionPartManifest;
        /// <summary>
        /// Collects the current part's fragments as one text, matching what is appended to its
        /// _rec.json file.
        /// </summary>
        private readonly StringBuilder sessionPartJson = new StringBuilder();

        public UsageTracker(NativeServices nativeServices) : base(nativeServices) { }

        public void TryUploadFilesIfAny() {
            if (!enabled) { return; }
            // Runs in the background without being awaited: waits 5 s, uploads earlier parts, and
            // retries once after another 5 s if that failed.
            _ = System.Threading.Tasks.Task.Run(() => {
                nativeServices.Threading.Sleep(TimeSpan.FromMilliseconds(5000));
                // try to upload twice, with a time gap between the two attempts
                if (UploadAllFilesExceptCurrent() == UploadResult.Failed) {
                    nativeServices.Threading.Sleep(TimeSpan.FromMilliseconds(5000));
                    UploadAllFilesExceptCurrent();
                }
            });
        }

        public string GetEnabledTrackingMethods() {
            // Returns a JSON object with customEvents and recording flags; both are false when
            // disabled, when the cache holds maxRecordingsCacheFileCount files or more, or when
            // checking the directory throws.
            if (!enabled) { return "{\r\n                            \"customEvents\": false,\r\n                            \"recording\": false\r\n                        }"; }
            try {
                if (IsFileCacheFull()) {
                    return "{\r\n                                \"customEvents\": false,\r\n                                \"recording\": false\r\n                            }";
                }
                return "{\r\n                                \"customEvents\": true,\r\n                                \"recording\": true\r\n                            }";
            } catch (Exception) {
                return "{\r\n                            \"customEvents\": false,\r\n                            \"recording\": false\r\n                        }";
            }
        }

        public void PersistSessionPartFragment(string json) {
            if (!enabled) { return; }
            // An empty array is dropped entirely and does not count as a fragment.
            if (json == "[]") { return; }
            // add comma separator if fragment is not the first in session part
            if (sessionPartFragmentsInCurrentPart > 0) {
                // Fragments are joined as they arrive, so "[1]" followed by "[2]" is stored as
                // "[1],[2]".
                json = "," + json;
            }
            sessionPartJson.Append(json);
            // Rebuilt with the current static UserId on each fragment until a real id is saved,
            // always keeping this part's start timestamp.
            if (!alreadySavedSessionPartForUserId) {
                sessionPartManifest = new RecordedEventsManifest {
                    userId = EntityPersister.UserId.ToLower(),
                    sessionId = sessionId.ToString().ToLower(),
                    startTime = recordingFileTimestamp
                };
            }
            SaveRecordedEventsToFiles(json);
            // Checked after saving, so the fragment that first carries a real user id still
            // rewrites the manifest file.
            alreadySavedSessionPartForUserId = SessionPartHasUserId();
            sessionPartFragmentsInCurrentPart++;
            // Releases a pending wait in UploadSessionPart.
            eventsCameAfterPause.Set();
        }

        /// <summary>
        /// The manifest file is replaced whole on each call that writes it, while the recording
        /// file is only appended to.
        /// </summary>
        private void SaveRecordedEventsToFiles(string json) {
            var relativeUsageDataDirPath = FullPath.FromSections(StorageType.External, "UsageData");
            if (!alreadySavedSessionPartForUserId) {
                var manifestFullPath = relativeUsageDataDirPath.Combine(recordingFileTimestamp.ToString(timeFormat) + "_manifest.json");
                nativeServices.Filesystem.WriteAllText(manifestFullPath, JsonConvert.SerializeObject(sessionPartManifest));
            }
            var recordingFullPath = relativeUsageDataDirPath.Combine(recordingFileTimestamp.ToString(timeFormat) + "_rec.json");
            nativeServices.Filesystem.AppendAllText(recordingFullPath, json);
        }

        private bool SessionPartHasUserId() {
            // A null manifest means no fragment has arrived yet; "default" is the initial
            // EntityPersister.UserId.
            return sessionPartManifest != null && sessionPartManifest.userId != "default";
        }

        public void UploadSessionPart(Action onFinished = null) {
            if (!enabled) { return; }
            // Reset before uploading older parts, so only fragments arriving after this point
            // shorten the wait below.
            eventsCameAfterPause.Reset();
            // try uploading all files except the one we're recording to right now
            if (UploadAllFilesExceptCurrent() == UploadResult.Failed) {
                // if there was a problem, don't do anything with the current file
                // keep saving events to the current file
                onFinished?.Invoke();
                return;
            }
            // Returns after a fragment arrives or after 2 s; the code continues the same way in
            // both cases.
            eventsCameAfterPause.WaitOne(TimeSpan.FromMilliseconds(2000));
            // Fewer than 4 characters counts as empty; the part is left open and its files stay on
            // disk.
            if (sessionPartJson.ToString().Length < 4) {
                // this is an empty array, no need to upload or save
                onFinished?.Invoke();
                return;
            }
            // save original values because StartNewSessionPart will overwrite them with new ones
            var timestamp1 = recordingFileTimestamp;
            var manifest = sessionPartManifest;
            var recordingJson = sessionPartJson.ToString();
            // immideately start new session part and save recorded events to a new file
            // because it would not be desired to save the events in the file we're currently uploading
            StartNewSessionPart();
            // upload the file we just recorded to and delete both manifest and recording afterwards if that is successful
            if (Upload(manifest, recordingJson) == UploadResult.Succeeded) {
                // Both files of the closed part are deleted only when manifest and recording
                // uploads both succeed; otherwise they stay for a later
                // UploadAllFilesExceptCurrent.
                DeleteCurrentFiles(timestamp1);
            }
            onFinished?.Invoke();
        }

        /// <summary>
        /// Deletes every UsageData file whose name begins with the given part's time string, which
        /// covers its manifest and recording.
        /// </summary>
        private void DeleteCurrentFiles(DateTime currentFileTimestamp) {
            var relativeUsageDataDirPath = FullPath.FromSections(StorageType.External, "UsageData");
            var currentRecordingFileTimeString = currentFileTimestamp.ToString(timeFormat);
            var allPaths = nativeServices.Filesystem.GetFilePathsInDir(relativeUsageDataDirPath);
            var pathsToDelete = allPaths.Where(x => x.Name.StartsWith(currentRecordingFileTimeString)).ToList();
            foreach (var path in pathsToDelete) {
                nativeServices.Filesystem.Delete(path);
            }
        }

        private UploadResult UploadAllFilesExceptCurrent() {
            try {
                var relativeUsageDataDirPath = FullPath.FromSections(StorageType.External, "UsageData");
                var currentRecordingFileTimeString = recordingFileTimestamp.ToString(timeFormat);
                // Sorting by name puts parts in time order and each manifest directly before its
                // recording, since "_manifest" sorts before "_rec".
                var pathsToSend = nativeServices.Filesystem.GetFilePathsInDir(relativeUsageDataDirPath)
                        .Where(x => !x.Name.StartsWith(currentRecordingFileTimeString)).OrderBy(x => x.Name).ToList();
                // Names already deleted in this pass, so a file removed with an uploaded pair is
                // not deleted again when it becomes path1 of the next comparison.
                var orphanFilePaths = new System.Collections.Generic.HashSet<string>();
                // Compares neighbours: for [A_manifest, A_rec, B_rec], step 0 uploads and deletes
                // A, step 1 finds A_rec already in the set and skips it, and B_rec, the last item,
                // is never deleted.
                for (int i = 0; i < pathsToSend.Count - 1; i++) {
                    var path1 = pathsToSend[i];
                    var path2 = pathsToSend[i + 1];
                    if (!FilesHaveSameTimeString(path1, path2)) {
                        if (!orphanFilePaths.Contains(path1.Name)) {
                            // there are orphan file we can safely delete
                            orphanFilePaths.Add(path1.Name);
                            nativeServices.Filesystem.Delete(path1);
                        }
                        continue;
                    }
                    // path1 is read as the manifest and path2 as the recording, which depends on
                    // the name order above.
                    var manifest = JsonConvert.DeserializeObject<RecordedEventsManifest>(nativeServices.Filesystem.ReadAllText(path1));
                    var result = Upload(manifest, nativeServices.Filesystem.ReadAllText(path2));
                    if (result == UploadResult.Failed) {
                        // Stops at the first failed upload; pairs already uploaded in this pass
                        // stay deleted and the rest wait for the next attempt.
                        return UploadResult.Failed;
                    } else {
                        nativeServices.Filesystem.Delete(path1);
                        orphanFilePaths.Add(path1.Name);
                        nativeServices.Filesystem.Delete(path2);
                        orphanFilePaths.Add(path2.Name);
                    }
                }
                return UploadResult.Succeeded;
            } catch (Exception ex) {
                // Any exception, including file and JSON errors, is tracked and logged and
                // reported as Failed.
                nativeServices.Analytics.TrackError(ex);
                nativeServices.Log.Error(new AppException("An error happenned during UploadAllFilesExceptCurrent() of UsageTracker.", ex));
                return UploadResult.Failed;
            }
        }

        private bool FilesHaveSameTimeString(FullPath path1, FullPath path2) {
            // Takes the first 23 characters; a shorter name makes Substring throw, and the
            // caller's catch turns that into Failed.
            var s1 = path1.Name.Substring(0, timeFormat.Length);
            var s2 = path2.Name.Substring(0, timeFormat.Length);
            return s1 == s2;
        }

        private UploadResult Upload(RecordedEventsManifest manifest, string recordingJson) {
            // A new 32-character id per attempt, stored on the manifest so UploadRecording can put
            // it in its URL; a retry uploads under a different id.
            manifest.recordingId = Guid.NewGuid().ToString().Replace("-", "").ToLower();
            if (UploadManifest(manifest) == UploadResult.Failed) { return UploadResult.Failed; }
            if (UploadRecording(manifest, recordingJson) == UploadResult.Failed) { return UploadResult.Failed; }
            return UploadResult.Succeeded;
        }

        private UploadResult UploadManifest(RecordedEventsManifest manifest) {
            try {
                var manifestJson = JsonConvert.SerializeObject(manifest);
                var uri = GetUri("UsageDataUpload", "Manifest");
                // Blocks on the async post; any exception, wrapped or not, is reported as Failed.
                return nativeServices.HttpRequester.PostAsync(uri, manifestJson).Result;
            } catch (Exception) {
                return UploadResult.Failed;
            }
        }

        private UploadResult UploadRecording(RecordedEventsManifest manifest, string recordingJson) {
            try {
                // The recording is UTF-8 encoded and compressed by the native compressor, then
                // posted as bytes with the recording id as the last URL segment.
                byte[] zipped = nativeServices.Compressor.Compress(Encoding.UTF8.GetBytes(recordingJson));
                var uri = GetUri("UsageDataUpload", "Recording", manifest.recordingId);
                return nativeServices.HttpRequester.PostAsync(uri, zipped).Result;
            } catch (Exception) {
                return UploadResult.Failed;
            }
        }

        /// <summary>
        /// Opens a new part with a fresh timestamp and an empty buffer; sessionPartManifest is
        /// kept, but the next fragment rebuilds it because the flag is cleared.
        /// </summary>
        private void StartNewSessionPart() {
            sessionPartJson.Clear();
            sessionPartFragmentsInCurrentPart = 0;
            recordingFileTimestamp = DateTime.UtcNow;
            alreadySavedSessionPartForUserId = false;
        }

        private bool IsFileCacheFull() {
            var relativeUsageDataDirPath = FullPath.FromSections(StorageType.External, "UsageData");
            // Counts every file in UsageData, manifests included, so 20 files is about 10 parts.
            return nativeServices.Filesystem.GetFilePathsInDir(relativeUsageDataDirPath).Count >= maxRecordingsCacheFileCount;
        }

        public enum UploadResult { Succeeded, Failed }
    }
}
