/*
 * State of one script run: the stringified final value, the alert and log entries collected while
 * it runs, and an error taken from a caught exception.
 */
using System;
using System.Collections.Generic;

namespace Shared.Compilation
{
    class RunResult
    {
        public string DisplayableResult { get; private set; }

        public List<FeedbackEntry> FeedbackEntries { get; private set; } = new List<FeedbackEntry>();

        public RunError Error { get; private set; }

        /// <summary>
        /// Returns the same instance so the call can be chained.
        /// </summary>
        public RunResult CloseWithJsEvalResult(string runResult)
        {
            DisplayableResult = runResult;
            return this;
        }

        public void AddErrorFromException(Exception ex)
        {
            this.Error = new RunError
            {
                Message = ex.Message,
                CauseException = ex
            };
        }
    }
}
