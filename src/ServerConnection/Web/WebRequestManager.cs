/*
 * Static scheduler that turns queued request data into live WwwRequest objects and polls them. The
 * AddWebRequest overloads only append to a pending list. Update, once per frame, moves the pending
 * items into the active list and then calls CheckProgress on each, dropping every request that
 * reports it has finished. Each list is touched only under its own lock.
 */
using System.Collections.Generic;

namespace ServerConnection.Web
{
    public static class WebRequestManager
    {
        /// <summary>
        /// Nothing is sent while data sits here; the WWW download starts only when Update builds
        /// its WwwRequest.
        /// </summary>
        private static readonly List<WebRequestData> WwwQueuedRequests = new List<WebRequestData>();
        private static readonly List<WwwRequest> WwwRequests = new List<WwwRequest>();
        /// <summary>
        /// -1 never equals a real frame count, so the first Update call always proceeds.
        /// </summary>
        private static int lastUpdateFrame = -1;

       
        public static void AddWebRequest(string url, string postData, int timeoutSeconds, EndWwwRequestHandler endWebRequestHandler)
        {
            lock (WwwQueuedRequests)
            {
                WwwQueuedRequests.Add(new WebRequestData(url, postData, timeoutSeconds, endWebRequestHandler));
            }
        }
        public static void AddWebRequest(string url, int timeoutSeconds, EndWwwRequestHandler endWebRequestHandler)
        {
            lock (WwwQueuedRequests)
            {
                WwwQueuedRequests.Add(new WebRequestData(url, timeoutSeconds, endWebRequestHandler));
            }
        }

        public static void AddWebRequest(ServerOperationType type, string url, string postData,
            int timeoutSeconds, EndWwwRequestHandler endWebRequestHandler)
        {
            lock (WwwQueuedRequests)
            {
                WwwQueuedRequests.Add(new WebRequestData(url, postData,
                                                         timeoutSeconds, endWebRequestHandler, type));
            }
        }
        /// <summary>
        /// Runs once a frame, however many managers call it, so that timeouts count each frame once.
        /// </summary>
        public static void Update()
        {
            if (lastUpdateFrame == UnityEngine.Time.frameCount)
            {
                return;
            }
            lastUpdateFrame = UnityEngine.Time.frameCount;
            // Queued items are started before polling, so a request queued before this frame gets
            // its first CheckProgress in the same Update.
            AddQueuedRequests();
            UpdateRequests();
        }

        private static void AddQueuedRequests()
        {
            lock (WwwQueuedRequests)
            {
                if (WwwQueuedRequests.Count > 0)
                {
                    foreach (WebRequestData webRequestData in WwwQueuedRequests)
                    {
                        lock (WwwRequests)
                        {
                            WwwRequest request = new WwwRequest(webRequestData);
                            WwwRequests.Add(request);
                        }
                    }
                    // Cleared only after the loop, because removing items during foreach would
                    // throw.
                    WwwQueuedRequests.Clear();
                }
            }
        }

        private static void UpdateRequests()
        {
            lock (WwwRequests)
            {
                if (WwwRequests.Count > 0)
                {
                    // Walks backward so that RemoveAt doesn't shift entries still to be checked;
                    // for example, with 3 requests, removing index 2 leaves indexes 0 and 1 in
                    // place.
                    for (int i = WwwRequests.Count - 1; i >= 0; i--)
                    {
                        if (WwwRequests[i].CheckProgress())
                        {
                            WwwRequests[i] = null;
                            WwwRequests.RemoveAt(i);
                        }
                    }
                }
            }
        }
    }
}
