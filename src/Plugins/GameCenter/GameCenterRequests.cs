/*
 * Sends each player-service call (users, friends, messages) as a GET request. Send turns the
 * method name and named parameters into a query string, hands it to WebRequestManager, and routes
 * the reply to the caller's callback. A counter shared by all calls tracks requests in flight and
 * backs IsLoading. It rises as each request starts and falls when its reply arrives, before the
 * caller's callback runs.
 */
using System.Text;
using GameCenterUtils.Models;
using Plugins.GameCenter.Web;
using ServerConnection;
using ServerConnection.Web;

namespace Plugins.GameCenter
{
    /// <summary>
    /// Requests to the player service: each calls back with the JSON reply, or with the error text of the request.
    /// </summary>
    public static class GameCenterRequests
    {
        private const string ServiceUrl = "http://gamecenter.example/";
        /// <summary>
        /// Passed to AddWebRequest with every request.
        /// </summary>
        private const int Timeout = 10;

        private static int loadingCount;

        public static bool IsLoading
        {
            get { return loadingCount > 0; }
        }

        public static void InitializeUser(string name, string facebookId, EndWwwRequestHandler callback, string email, string uniqueId, int gender, string application)
        {
            // Parameters become query pairs in the order given; gender goes as the number's text.
            Send(GameCenterMethod.InitializeUser, callback,
                new GetParam("name", name),
                new GetParam("facebookId", facebookId),
                new GetParam("email", email),
                new GetParam("uniqueId", uniqueId),
                new GetParam("gender", gender.ToString()),
                new GetParam("application", application));
        }

        public static void UpdateOrCreateUser(int userProfileId, string facebookId, string name, string email, EndWwwRequestHandler callback)
        {
            // Sends the GetOrCreateUser method of the service.
            Send(GameCenterMethod.GetOrCreateUser, callback,
                new GetParam("userProfileId", userProfileId.ToString()),
                new GetParam("facebookId", facebookId),
                new GetParam("name", name),
                new GetParam("email", email));
        }

        public static void SearchUsersBySomeText(string text, EndWwwRequestHandler callback)
        {
            Send(GameCenterMethod.SearchUsersBySomeText, callback, new GetParam("text", text));
        }

        public static void GetFrends(int userId, RequestStatus status, EndWwwRequestHandler callback)
        {
            // Enum values such as status are sent by their names through ToString.
            Send(GameCenterMethod.GetFrends, callback, new GetParam("userId", userId.ToString()), new GetParam("status", status.ToString()));
        }

        public static void GetFrendRequests(int userId, EndWwwRequestHandler callback)
        {
            Send(GameCenterMethod.GetFrendRequests, callback, new GetParam("userId", userId.ToString()));
        }

        public static void AcceptFrendsRequest(int userId, int friendId, EndWwwRequestHandler callback)
        {
            Send(GameCenterMethod.AcceptFrendsRequest, callback, new GetParam("userId", userId.ToString()), new GetParam("friendId", friendId.ToString()));
        }

        public static void RejectFrendsRequest(int userId, int friendId, EndWwwRequestHandler callback)
        {
            Send(GameCenterMethod.RejectFrendsRequest, callback, new GetParam("userId", userId.ToString()), new GetParam("friendId", friendId.ToString()));
        }

        public static void AcceptAllFrendRequests(int userId, EndWwwRequestHandler callback)
        {
            Send(GameCenterMethod.AcceptAllFrendRequests, callback, new GetParam("userId", userId.ToString()));
        }

        public static void RejectAllFrendRequests(int userId, EndWwwRequestHandler callback)
        {
            Send(GameCenterMethod.RejectAllFrendRequests, callback, new GetParam("userId", userId.ToString()));
        }

        public static void SendAddToFrendsRequest(int userId, int friendId, string text, EndWwwRequestHandler callback)
        {
            Send(GameCenterMethod.SendAddToFrendsRequest, callback,
                new GetParam("userId", userId.ToString()),
                new GetParam("friendId", friendId.ToString()),
                new GetParam("text", text));
        }

        public static void GetMessages(int userId, EndWwwRequestHandler callback)
        {
            Send(GameCenterMethod.GetUserMessages, callback, new GetParam("userId", userId.ToString()));
        }

        /// <summary>
        /// Title and text travel as query values; the message type goes by its enum name.
        /// </summary>
        public static void SendMessage(int fromUserId, int toUserId, string title, string text, MessageType type, EndWwwRequestHandler callback)
        {
            Send(GameCenterMethod.SendMessage, callback,
                new GetParam("fromUserId", fromUserId.ToString()),
                new GetParam("toUserId", toUserId.ToString()),
                new GetParam("title", title),
                new GetParam("text", text),
                new GetParam("messageType", type.ToString()));
        }

        public static void MarkMessagesAsDelivered(int userId, string messageIds, EndWwwRequestHandler callback)
        {
            // messageIds goes to the ids parameter exactly as passed, as one value.
            Send(GameCenterMethod.MarkMessagesAsDelivered, callback, new GetParam("userId", userId.ToString()), new GetParam("ids", messageIds));
        }

        private static void Send(string method, EndWwwRequestHandler callback, params GetParam[] getParams)
        {
            // Joins the base URL and method name, then passes the result through
            // ServerSettings.GetUrl before the parameters are added.
            StringBuilder url = new StringBuilder(ServerSettings.GetUrl(ServiceUrl + method));
            for (int i = 0; i < getParams.Length; i++)
            {
                // The first pair opens the query with ? and later ones join with &, so two
                // parameters give method?a&b. Each pair is written by GetParam's ToString.
                url.Append(i == 0 ? "?" : "&");
                url.Append(getParams[i]);
            }

            // Counted before the request is queued, so IsLoading is already true when
            // AddWebRequest returns.
            loadingCount++;
            WebRequestManager.AddWebRequest(url.ToString(), Timeout, (sender, result) =>
            {
                // Decremented before the callback, so IsLoading no longer counts this request
                // inside it; a null callback is skipped.
                loadingCount--;
                if (callback != null)
                {
                    callback(sender, result);
                }
            });
        }
    }
}
