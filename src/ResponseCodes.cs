using ServerConnection;

/// <summary>
/// The game server's result codes by name; the numbers are the server's.
/// </summary>
public enum ResponseCodes
{
	OK = ServerResponseErrorCode.NO_ERROR,
	DBError = 14,
	Register = 19,
	SocializationDisabled = 27,
	AccountAlreadyLinkedExternal = 33,
	RegisterExternalUSERExist = ServerResponseErrorCode.FACEBOOK_ID_ALREADY_REGISTERED
}
