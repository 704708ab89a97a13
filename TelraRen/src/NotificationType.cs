namespace TelraRen
{
    public enum NotificationType
    {
        /// <summary>
        /// Only Warning and Error show an icon.
        /// </summary>
        OK,
        Information,
        Warning,
        Error
    }
}
