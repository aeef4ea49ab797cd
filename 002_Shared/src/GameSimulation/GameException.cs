using System;

namespace Shared.GameSimulation
{
    /// <summary>
    /// A rule of the game stopped the vehicle; the message ends the run and is shown to the player.
    /// </summary>
    public class GameException : Exception
    {
        public GameException(string message, params object[] args)
            : base(args.Length > 0 ? string.Format(message, args) : message)
        {
        }
    }
}
