
namespace Shared.Exceptions
{
    /// <summary>
    /// The user cancelled a store purchase.
    /// </summary>
    public class UserCancelledException : AppException
    {
        public UserCancelledException(string message) : base(message) { }
    }
}
