/*
 * Wraps one Unity WWW download and reports its outcome through events. Each CheckProgress call
 * adds Time.deltaTime to an elapsed counter. When the download completes, it fires OnRequestDone
 * with the text or OnRequestError with the error, drops the WWW and returns true. Past the
 * timeout, it reports a timeout error in the same way. Once the WWW is dropped IsDone is false, so
 * HasError then reflects only exceptions and timeouts.
 */
using System;
using System.Text;
using UnityEngine;

namespace ServerConnection.Web
{
    public class WwwRequest
    {
        private const int DefaultTimeout = 10;
        /// <summary>
        /// Each event starts with an empty delegate, so invoking it never meets a null handler.
        /// </summary>
        public event EndWwwRequestHandler OnRequestDone = new EndWwwRequestHandler((o, s) => { });
        public event EndWwwRequestHandler OnRequestError = new EndWwwRequestHandler((o, s) => { });

        private readonly int timeout = DefaultTimeout;
        private float requestTime;
        private string result = string.Empty;
        private WWW www;

        private bool internalError;
        private bool finished;
        public WwwRequest(WebRequestData webRequestData)
        {
            this.result = string.Empty;
            timeout = webRequestData.TimeoutSeconds;
            // One handler joins both events, so it receives success text and error text alike; the
            // sender's HasError tells them apart.
            if (webRequestData.EndWebRequestHandler != null)
            {
                this.OnRequestDone += webRequestData.EndWebRequestHandler;
                this.OnRequestError += webRequestData.EndWebRequestHandler;
            }
            // A non-empty body is UTF-8 encoded and sent as POST; a null or empty body makes a
            // GET.
            if (!string.IsNullOrEmpty(webRequestData.PostData))
            {
                www = new WWW(webRequestData.Url, Encoding.UTF8.GetBytes(webRequestData.PostData));
            }
            else
            {
                www = new WWW(webRequestData.Url);
            }
            OperationType = webRequestData.OperationType;
        }
        public WwwRequest(string url, int timeout = DefaultTimeout)
        {
            this.result = string.Empty;
            this.timeout = timeout;
            www = new WWW(url);
        }

        public WwwRequest(string url, byte[] postData, int timeout = DefaultTimeout)
        {
            this.result = string.Empty;
            this.timeout = timeout;
            www = new WWW(url, postData);
        }

        public bool HasError => (IsDone && !string.IsNullOrEmpty(www.error)) || internalError;


        public bool IsDone => www != null && www.isDone;

    	public ServerOperationType OperationType { get; set; }

        public bool CheckProgress()
        {
            // Time accrues per call, so with a timeout of 10 and one call per frame the request
            // gives up after about 10 seconds.
            requestTime += Time.deltaTime;
            if (IsDone)
            {
                try
                {
                    if (string.IsNullOrEmpty(www.error))
                    {
                        this.result = www.text;
                        this.OnRequestDone(this, this.result);
                    }
                    else
                    {
                        this.result = www.error;
                        this.OnRequestError(this, this.result);
                    }
                }
                catch (Exception e)
                {
                    internalError = true;
                    this.result = e.GetBaseException().Message + Environment.NewLine + e.StackTrace;
                    this.OnRequestError(this, this.result);
                }
                finally
                {
                    www = null;
                    finished = true;
                }
            }
            else if (requestTime > this.timeout)
            {
                www = null;
                finished = true;
                internalError = true;
                this.result = "Web request timeout.";
                this.OnRequestError(this, this.result);
            }
            return finished;
        }
    }
}
