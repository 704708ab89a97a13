namespace Qualemex.QualemexOfflineQueue
{
    /// <summary>
    /// Waiting is first, so an unset status defaults to Waiting.
    /// </summary>
    public enum QueueStatus
    {
        Waiting,
        Sending,
        Error
    }
}
