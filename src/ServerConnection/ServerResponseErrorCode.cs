namespace ServerConnection
{
	/// <summary>
	/// Codes returned by the game server. The numbers must match the server's values, so keep them
	/// unchanged.
	/// </summary>
	public class ServerResponseErrorCode
	{
		public const int NO_ERROR = 0;
		public const int SESSION_ID_MISMATCH = 3; //A session was found, but it doesn't belong to this user.
		public const int NULL_SESSION_ID = 1; //The session id has a null value.

		public const int UNKNOWN_SESSION_ID = 9; //A session with the given id was not found.

		//For Registration
		public const int EMAIL_ALREADY_TAKEN = 7;

		//For Login
		public const int PASSWORD_INVALID = 12; //Can also be caused by not providing a password.
		public const int USER_WITH_EMAIL_NOT_FOUND = 13;

		public const int NO_PROFILE_DATA_IN_DATABASE = 21;

		public const int FACEBOOK_ID_ALREADY_REGISTERED = 34; //A player has attempted to register a facebook account that is already registered.
	}
}
