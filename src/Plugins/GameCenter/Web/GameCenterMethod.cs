/*
 * Holds the route names of the game-center web service as string constants, each written as
 * "Controller/Action" under a User or Message controller. Only the names live here; building
 * requests and parsing replies happen elsewhere.
 */
namespace Plugins.GameCenter.Web
{
    /// <summary>
    /// Because the members are const, their values are copied into each calling assembly at compile
    /// time, so changing a route means rebuilding those callers.
    /// </summary>
    public class GameCenterMethod
    {
        // Methods
        public const string AcceptAllFrendRequests = "User/AcceptAllFrendRequests";
        public const string AcceptFrendsRequest = "User/AcceptFrendsRequest";
        public const string DeleteAllSentUserCommands = "Message/DeleteAllSentUserCommands";
        public const string GetFrendRequests = "User/GetFrendRequests";
        public const string GetFrends = "User/GetFrends";
        public const string GetOrCreateUser = "User/GetOrCreateUser";
        public const string UpdateUserUniqueId = "User/UpdateUserUniqueId";
        public const string GetUser = "User/GetUser";
        public const string InitializeUser = "User/InitializeUser";
        public const string GetUserMessages = "Message/GetUserMessages";
        public const string GetUserMessagesFromCache = "Message/GetUserMessagesFromCache";
        public const string MarkMessagesAsDelivered = "Message/MarkMessagesAsDelivered";
        public const string RejectAllFrendRequests = "User/RejectAllFrendRequests";
        public const string RejectFrendsRequest = "User/RejectFrendsRequest";
        public const string RemoveFromFrends = "User/RemoveFromFrends";
        public const string SearchUsersBySomeText = "User/SearchUsersBySomeText";
        public const string SearchUsersByUserProfileIds = "User/SearchUsersByUserProfileIds";
        public const string SendAddToFrendsRequest = "User/SendAddToFrendsRequest";
        public const string SendAddToFrendsRequestByFacebook = "User/SendAddToFrendsRequestByFacebook";
        public const string SendMessage = "Message/SendMessage";
        public const string SendMessages = "Message/SendMessages";
    }
}
