/*
 * Base for run feedback: it keeps the raw message, and each subclass supplies the prefixed
 * DisplayableText.
 */
namespace Shared.Compilation
{
    public abstract class FeedbackEntry
    {
        public string Message { get; protected set; }
        public abstract string DisplayableText { get; }

        public FeedbackEntry(string message)
        {
            Message = message;
        }
    }
}
