/*
 * Numbers each kind of server operation with fixed values 0 to 16, so reordering the members keeps
 * the numbers the same. Undefined is 0, so a default value reads as Undefined.
 */
namespace ServerConnection
{
	public enum ServerOperationType
	{
		Undefined = 0,
		GameStart = 1,
		UserRegister = 2,
		KeyRequest = 3,
		SendProfile = 4,
		InitializeConnection = 5,
		RestoreProfile = 6,
		CheckNeedToRestore = 7,
		VerifyReciept = 8,
		ForgetPassword = 9,
		GetAllProfiles = 10,
		VerifyAndroidBill = 11,
		SendAmazonPurshase = 12,
		UserRegisterSecure = 13,
		LinkFacebook = 14,
		RestoreProfileSecure = 15,
		TEST = 16
	}
}
