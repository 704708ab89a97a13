namespace TelraRen
{
    /// <summary>
    /// Logger writes a message when the current level is at least the message's level.
    /// </summary>
    public enum LogLevel
    {
        OFF,
        ERROR,
        WARNING,
        INFO,
        DEBUG
    }
}
