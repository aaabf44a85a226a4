using System;

namespace PokerLibrary
{
    /// <summary>
    /// Thrown when the player database file cannot be found or made.
    /// </summary>
    public class PokerDataException : Exception
    {
        public PokerDataException(string message)
            : base(message)
        {
        }
    }
}
