namespace MiraTix
{
    /// <summary>
    /// The answer to one call of the web service: its status, what it returned, and a message
    /// (the server's own text where it sent one).
    /// </summary>
    public class McResponse<T>
    {
        public McResponse(McResponseStatusCode statusCode, T resultObject, string message)
        {
            StatusCode = statusCode;
            ResultObject = resultObject;
            Message = message;
        }

        public McResponseStatusCode StatusCode { get; private set; }
        public T ResultObject { get; private set; }
        public string Message { get; private set; }
    }
}
