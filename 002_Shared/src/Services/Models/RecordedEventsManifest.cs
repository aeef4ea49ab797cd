/*
 * Metadata stored beside each usage recording and uploaded before it; the lowercase property names
 * go into the JSON unchanged.
 */
using System;

namespace Shared.Services.Models {
    internal class RecordedEventsManifest {
        public string userId { get; set; } = "TESTUSER_1";

        public string sessionId { get; set; } = "TESTSESSION_1";

        public string email { get; set; } = "EMAIL";

        public DateTime startTime { get; set; }

        public string recordingId { get; set; }
    }
}
