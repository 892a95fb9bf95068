/*
 * Holds the URL, optional POST body, timeout in seconds, completion handler and operation type
 * that the WwwRequest constructor reads.
 */
namespace ServerConnection.Web
{
    public class WebRequestData
    {
        public WebRequestData(string url, int timeoutSeconds, EndWwwRequestHandler endWebRequestHandler)
        {
            Url = url;
            TimeoutSeconds = timeoutSeconds;
            EndWebRequestHandler = endWebRequestHandler;
        }
      
        /// <summary>
        /// Sets every property directly instead of chaining, and is the only constructor that sets
        /// OperationType; the other constructors leave it at its default.
        /// </summary>
        public WebRequestData(string url, string postData, int timeoutSeconds, EndWwwRequestHandler endWebRequestHandler, ServerOperationType OperationType)
        {
            Url = url;
            TimeoutSeconds = timeoutSeconds;
            EndWebRequestHandler = endWebRequestHandler;
            this.OperationType = OperationType;
			PostData = postData;
        }

        /// <summary>
        /// Chains to the URL-only constructor and then adds the body; WwwRequest sends a POST only
        /// when this body is non-empty.
        /// </summary>
        public WebRequestData(string url, string postData, int timeoutSeconds, EndWwwRequestHandler endWebRequestHandler)
            : this(url, timeoutSeconds, endWebRequestHandler)
        {
            PostData = postData;
        }

        public EndWwwRequestHandler EndWebRequestHandler { get; private set; }

        public string PostData { get; private set; }

        public int TimeoutSeconds { get; private set; }

        public string Url { get; private set; }

        public ServerOperationType OperationType { get; private set; }
    }
}
