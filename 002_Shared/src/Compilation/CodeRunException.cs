using System;
using Shared.Exceptions;

namespace Shared.Compilation
{
    /// <summary>
    /// A player's script failed; the message is the one shown to the player.
    /// </summary>
    public class CodeRunException : AppException
    {
        public CodeRunException(string message, Exception innerException) : base(message, innerException) { }
    }
}
