/*
 * An error from a script run; Exists is true if it has a non-empty message or a cause.
 */
using System;

namespace Shared.Compilation
{
    class RunError
    {
        public string Message { get; set; }
        public Exception CauseException { get; set; }
        public bool Exists => !string.IsNullOrEmpty(Message) || CauseException != null;
    }
}
