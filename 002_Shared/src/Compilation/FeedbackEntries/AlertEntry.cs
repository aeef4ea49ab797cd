/*
 * Feedback from a script's alert call, shown with an ALERT: prefix.
 */
namespace Shared.Compilation.FeedbackEntries
{
    class AlertEntry : FeedbackEntry
    {
        public AlertEntry(string message) : base(message)
        {
        }

        public override string DisplayableText => "ALERT: " + Message;
    }
}
