/*
 * Feedback from a script's log call, shown with a LOG: prefix.
 */
namespace Shared.Compilation.FeedbackEntries
{
    class LogEntry : FeedbackEntry
    {
        public LogEntry(string message) : base(message)
        {
        }

        public override string DisplayableText => "LOG: " + Message;
    }
}
