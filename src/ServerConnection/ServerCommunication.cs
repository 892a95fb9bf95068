using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ServerConnection.Web;
using ExtensionMethods;
using Secure;

namespace ServerConnection
{
	public class ServerCommunication
	{
        #region Events

        public static event Action<bool> CheckConnectionEnd;
        public static event Action<bool> GameStartResponseRecieved;
        public static event Action<int> LoginResponse;
        public static event Action<int> LinkFacebookResponse;
        public static event Action<int> SentEmailResponse;
        public static event Action<int> ProfileStoredResponse;
        public static event Action<string> ProfileStoredRequestFailed;
        public static event Action<int> RestoreProfileResponse;
        public static event Action<int, List<ProfileLite>> ReceiveAllProfiles;
        public static event Action<int, int, string> VerificationEnd;
        #endregion

        private static readonly string VerificationSuccessString = "verification_success";    

        private static readonly List<int> suppressErrors = new List<int>();

        private static string sessionId = string.Empty;

		private static int logedIn = -1;
	
        private static bool connectionOk = false;
              
        public static bool ConnetionOk
        {
            get
            {
                return connectionOk && Application.internetReachability != NetworkReachability.NotReachable;
            }
        }

        private static float lastStoretime = -15f;


        private static System.DateTime LastProfileStoringDate = new System.DateTime(0);

        public static int Registered
        {
            get
            {
                if(Profile.Current != null)
                {
                    return Profile.Current.Registered ? 1 : 0;
                }

                return (-1);

            }
        }
        
        private static bool sandbox = false;
        private static string receiptData64 = null;

        private static List<DelayReceiptInfo> delayedReceipts = new List<DelayReceiptInfo>();

        private static bool waitingReceiptVerificationAnswer = false;
        private static float waitingReceiptVerificationAnswerTimeoutStart = 0f;      
        
        private static string nextToKrOperation = string.Empty;
        private static string localPassword = string.Empty;

        public static bool WaitingReceiptVerificationAnswer 
        {
            get { return waitingReceiptVerificationAnswer; }
            private set 
            {
                waitingReceiptVerificationAnswer = value;

                if(waitingReceiptVerificationAnswer)
                {
                    waitingReceiptVerificationAnswerTimeoutStart = Time.time;
                }
                else
                {
                    receiptData64 = null;
                }
            }
        }
        
        public static int LogedIn
        {
			get { return logedIn; }
			private set 
			{
				logedIn = value;

                if(logedIn == 1)
                {
                    Password = localPassword;
                    CheckNeedToRestoreForce();
                }
			}
		}

        public static string Login
        {
            get { return Email; }
        }
	
        public static string SessionId 
        {            
            get 
            {
                if(sessionId == string.Empty)
                {
                    LoadPrefs();
                }
                
                return sessionId; 
            }
            private set
            { 
                sessionId = value;
                SavePrefs();
            } 
        }

        private static string Email
        {
            get
            {
                if (Profile.Current != null)
                {
                    return Profile.Current.Email;
                }

                return string.Empty;
            }

            set
            {
                if (Profile.Current != null)
                {
                    Profile.Current.RegisterEmail(value);
                }
            }
        }

        private static string Password
        {
            get
            {
                if (Profile.Current != null)
                {
                    return Profile.Current.Password;
                }

                return string.Empty;
            }

            set
            {
                if (Profile.Current != null)
                {
                    Profile.Current.RegisterPassword(value);
                }
            }
        }
        
        private static string DeviceId
        {
            get
            {
                return SystemInfo.deviceUniqueIdentifier;
            }
        }                       
        
        #region Base interface
        
        public static void InitializeConnection()
        {            
            LoadPrefs();
            LogedIn = -1;
            CheckConnection();
        }
        
        public static void CheckConnection()
        {            
            if(Application.internetReachability != NetworkReachability.NotReachable)
            {
                ServerOperation operation = new ServerOperation(ServerOperationType.InitializeConnection);                
                
                operation.Execute(RequestEndOk, RequestEndError);
            }
            else
            {
                connectionOk = false;

                if (CheckConnectionEnd != null)
                {
                    CheckConnectionEnd(false);
                }
            }
        }
        
        public static void LogOff()
        {
            if(Profile.Current != null)
            {
                Profile.Current.Save(true);
            }

            LogedIn = 0;
        }
        
        public static void StoreProfile(string xml)
        {
            bool loggedIn = LogedIn == 1;
            bool hasSessionId = SessionId != string.Empty;
            bool outdatedStoreTime = Time.time - lastStoretime > 15;

            if (ConnetionOk && loggedIn && outdatedStoreTime)
            {
                Handshake((encKey, key) =>
                {
                    if (xml != null)
                    {
                        xml.Replace(Environment.NewLine, string.Empty);

                        string ecdProfile = ProfileEncoder.EncDec(xml, key);

                        string e64Profile = ProfileEncoder.EncodeTo64(ecdProfile);

                        string param = e64Profile;

                        ServerOperation operation = new ServerOperation(ServerOperationType.SendProfile, param, 
                            new GetParam("key", encKey), 
                            new GetParam("did", DeviceId), 
                            new GetParam("sid", SessionId));
                        operation.Execute(RequestEndOk, RequestEndError);
                    }
                });
                lastStoretime = Time.time;
            }
            else if (ProfileStoredRequestFailed != null)
            {
                string msg = (ConnetionOk ? string.Empty : "no_internet" + "\n") +
                             (loggedIn && hasSessionId ? string.Empty : "error_u_r_not_logged_in" + "\n") +
                             (outdatedStoreTime ? string.Empty : "error_profile_store_timeout");

                ProfileStoredRequestFailed(msg);

                Debug.Log("Profile saving on server failed...");
            }
        }

        public static void RestoreCurrentUserProfile(bool otherDevice = true, string devId = "")
        {
            SwitchUser(Email, Password, FacebookManager.UserId, otherDevice, devId);
        }

	    public static void SwitchUser(string e, string p, string facebookId, bool otherDevice, string devId = "")
	    {
            if (ConnetionOk)
            {
                Handshake((encKey, key) =>
                    {
                        string e64 = ProfileEncoder.EncodeTo64(ProfileEncoder.EncDec(e, key));
                        string p64 = ProfileEncoder.EncodeTo64(ProfileEncoder.EncDec(p, key));
                        string facebookId64 = ProfileEncoder.EncodeTo64(ProfileEncoder.EncDec(facebookId, key));
                        ServerOperation operation = new ServerOperation(ServerOperationType.RestoreProfileSecure,
                            new GetParam("key", encKey),
                            new GetParam("did", string.IsNullOrEmpty(devId) ? DeviceId : devId),
                            new GetParam("email", e64),
                            new GetParam("pass", p64),
                            new GetParam("fbid", facebookId64),                            
                            new GetParam("ad", (otherDevice ? 1 : 0).ToString()));
                        operation.Execute(RequestEndOk, RequestEndError);
                    });
        }
        }
        
        public static void ValidateIOSReceipt(bool sandbox, string receiptData64)
        {                                     
            if(ConnetionOk && LogedIn == 1 && SessionId != string.Empty)
            {
                ServerCommunication.receiptData64 = receiptData64;
                
                Handshake((keyEnc, key) => 
                {
                if (!string.IsNullOrEmpty(receiptData64))
                {
                    string receipt = ProfileEncoder.DecodeFrom64(receiptData64);
                    string ecdRec = ProfileEncoder.EncDec(receipt, key);
                    string e64Rec = ProfileEncoder.EncodeTo64(ecdRec);
                    string param = e64Rec;

                    WaitingReceiptVerificationAnswer = true;

                    ServerOperation operation = new ServerOperation(ServerOperationType.VerifyReciept, param, 
                                                                    new GetParam("key", keyEnc), 
                                                                    new GetParam("sid", SessionId), 
                                                                    new GetParam("sb", sandbox.ToString()));
                    operation.Execute(RequestEndOk, RequestEndError);
                }
                                      });
            }
        }                
        
        public static void VerifyAndroidBill(string purchaseData)
        {                                     
            if(ConnetionOk && LogedIn == 1 && SessionId != string.Empty)
            {
                receiptData64 = purchaseData;
                
                Handshake((encKey, key) => 
                          {
                              string purchData = receiptData64;
                              string ecdRec = ProfileEncoder.EncDec(purchData, key);
                              string e64Rec = ProfileEncoder.EncodeTo64(ecdRec);
                              string param = e64Rec;

                    WaitingReceiptVerificationAnswer = true;

                    ServerOperation operation = new ServerOperation(ServerOperationType.VerifyAndroidBill, param, 
                                                                    new GetParam("key", encKey), 
                                                                    new GetParam("sid", SessionId), 
                                                                    new GetParam("sb", sandbox.ToString()));
                    operation.Execute(RequestEndOk, RequestEndError);
                });
            }
        }
        
        public static void SentAmazonPurchaseId(string purchaseData)
        {                                     
            if(ConnetionOk && LogedIn == 1 && SessionId != string.Empty)
            {
                receiptData64 = purchaseData;                
                
                Handshake((encKey, key) => 
                          {
                              string purchData = receiptData64;
                              string ecdRec = ProfileEncoder.EncDec(purchData, key);
                              string e64Rec = ProfileEncoder.EncodeTo64(ecdRec);
                              string param = e64Rec;

                              ServerOperation operation = new ServerOperation(ServerOperationType.SendAmazonPurshase, param, 
                                                                              new GetParam("key", encKey), 
                                                                              new GetParam("sid", SessionId), 
                                                                              new GetParam("sb", sandbox.ToString()));
                              operation.Execute(RequestEndOk, RequestEndError);
                          });
            }
        }

        public static void RemindPassword(string email)
        {
            if(ConnetionOk)
            {
                ServerOperation operation = new ServerOperation(ServerOperationType.ForgetPassword, new GetParam("email", email));
                operation.Execute(RequestEndOk, RequestEndError);
            }
            else
            {
                GuiManager.ShowAlert("error", "no_internet");
            }
        }
                
        public static void RequestAllProfiles()
        {
            if(ConnetionOk)
            {
				ServerOperation operation = new ServerOperation(ServerOperationType.GetAllProfiles, new GetParam("sid", SessionId));
                operation.Execute(RequestEndOk, RequestEndError);
			}
		}
        
        public static void CheckNeedToRestore()
        {
            CheckNeedToRestoreForce();
        }

        public static void UserStartGame()
        {
            if (connectionOk && Email != string.Empty && Password != string.Empty)
            {
                if (Profile.Current.Socialization.FacebookLinked && !string.IsNullOrEmpty(Profile.Current.Socialization.FacebookId))
                {
                    RegisterLogIn(Email, Password, Profile.Current.Socialization.FacebookId, true);
                }
                else
                {
                    RegisterLogIn(Email, Password, string.Empty, true);
                }
            }
        }

        public static bool Register(string facebookId)
        {
            return Register(FacebookManager.GetAutoEmail(facebookId), FacebookManager.GetAutoPassword(facebookId), facebookId);
        }

        public static bool Register(string e, string p, string facebookId)
        {
            return RegisterLogIn(e, p, facebookId, false);
        }
                      
        public static bool Register2(string e, string p)
        {
            return RegisterLogIn2(e, p, false);
        }
        
        public static bool LogIn(string e, string p)
        {
            return RegisterLogIn(e, p, string.Empty, true);
        }

        public static bool LogIn(string facebookId)
        {
            return RegisterLogIn(string.Empty, string.Empty, facebookId, true);
        }

        public static bool LinkFacebook(string facebookId, string email = null, string pass = null, bool force = false)
        {
            if (email == null)
            {
                email = Email;
            }

            if (pass == null)
            {
                pass = Password;
            }
            
            if(connectionOk)
            {
                Handshake((encKey, key) =>
                    {
                        string e64 = ProfileEncoder.EncodeTo64(ProfileEncoder.EncDec(email, key));
                        string p64 = ProfileEncoder.EncodeTo64(ProfileEncoder.EncDec(pass, key));
                        string facebookId64 = ProfileEncoder.EncodeTo64(ProfileEncoder.EncDec(facebookId, key));   

                        ServerOperation operation = new ServerOperation(ServerOperationType.LinkFacebook, 
                                                                        new GetParam("key", encKey), 
                                                                        new GetParam("sid", SessionId),
                                                                        new GetParam("fbid", facebookId64), 
                                                                        new GetParam("email", e64),
                                                                        new GetParam("pass", p64));
                        operation.Execute(RequestEndOk, RequestEndError);
                    });

                return true;
            }

            return false;
        }

        public static void ValidateDelayedReceipts()
        {
            if (delayedReceipts != null && delayedReceipts.Count > 0 && !WaitingReceiptVerificationAnswer)
            {
                WaitingReceiptVerificationAnswer = true;

                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    ValidateIOSReceipt(false, delayedReceipts[0].ReceiptData64);
                }
                else
                {
                    VerifyAndroidBill(delayedReceipts[0].ReceiptData64);
                }
            }
            
            if (WaitingReceiptVerificationAnswer && Time.time - waitingReceiptVerificationAnswerTimeoutStart > 60)
            {
                Debug.LogWarning("Warning: Delay verification ends with timeout no verification has been");
                WaitingReceiptVerificationAnswer = false;
            }
        }

        public static void IngnoreError(int error, bool ignore = true)
        {
            if (ignore && !suppressErrors.Contains(error))
            {
                suppressErrors.Add(error);
            }
            else if (!ignore && suppressErrors.Contains(error))
            {
                suppressErrors.Remove(error);
            }
        }

        #endregion
        
        #region Methods        

        private static bool RegisterLogIn(string e, string p, string facebookId, bool login)
        {
            if(connectionOk)
            {
                localPassword = p;

                Handshake((encKey, key) =>
                {
                    string e64 = ProfileEncoder.EncodeTo64(ProfileEncoder.EncDec(e, key));
                    string p64 = ProfileEncoder.EncodeTo64(ProfileEncoder.EncDec(p, key));
                    string facebookId64 = ProfileEncoder.EncodeTo64(ProfileEncoder.EncDec(facebookId, key));   
                    ServerOperation operation = new ServerOperation(ServerOperationType.UserRegisterSecure, 
                                                                    new GetParam("key", encKey), 
                                                                    new GetParam("sid", SessionId),
                                                                    new GetParam("fbid", facebookId64), 
                                                                    new GetParam("email", e64),
                                                                    new GetParam("pass", p64), 
                                                                    new GetParam("did", DeviceId),
                                                                    new GetParam("l", (login ? 1 : 0).ToString()));
                    operation.Execute(RequestEndOk, RequestEndError);
                });
                
                return true;
            }
            
            return false;
        }
        
        private static bool RegisterLogIn2(string e, string p, bool login)
        {
            if(connectionOk)
            {
                localPassword = p;

                Handshake((encKey, key) => 
                          {
                              string e64 = ProfileEncoder.EncodeTo64(ProfileEncoder.EncDec(e, key));
                              string p64 = ProfileEncoder.EncodeTo64(ProfileEncoder.EncDec(p, key));
                              ServerOperation operation = new ServerOperation(ServerOperationType.UserRegisterSecure, 
                                                                              new GetParam("key", encKey), 
                                                                              new GetParam("sid", SessionId), 
                                                                              new GetParam("did", DeviceId),
                                                                              new GetParam("email", e64), 
                                                                              new GetParam("pass", p64),                                                                               
                                                                              new GetParam("l", (login ? 1 : 0).ToString()));
                              operation.Execute(RequestEndOk, RequestEndError);
                });
                
                return true;
            }
            
            return false;
        }
        
        private static void Handshake(Action<string, string> requestOk)
	    {	
            ServerOperation operation = new ServerOperation(ServerOperationType.KeyRequest);                       
            
            operation.Execute((sender, result) =>
            {
                bool isErr = result.StartsWith("error:");

                if(isErr)
                {
                    CheckErrors(result);
                    LogedIn = 0;
                }
                else
                {
                    string[] parts = result.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                    if (parts.Length > 0)
                    {
                        string receivedKey = ProfileEncoder.DecodeFrom64(parts[0]);
                        string key = ProfileEncoder.EncDec(receivedKey, ProfileEncoder.HandShakeKey);                        

                        requestOk(parts[0], key);
                    }
                }
            }, RequestEndError);
		}
        
        private static void CheckNeedToRestoreForce()
	    {        
            if(ConnetionOk)
            {
                ServerOperation operation = new ServerOperation(ServerOperationType.CheckNeedToRestore, 
                                                                new GetParam("sid", SessionId), 
                                                                new GetParam("did", DeviceId), 
                                                                new GetParam("email", Email), 
                                                                new GetParam("fbid", FacebookManager.UserId));
                
                operation.Execute(RequestEndOk, RequestEndError);
            }
	    }

        private static void CheckInitializeConnectionResult(string result)
        {
            if(result == "ok")
            {
                connectionOk = true;
                CheckDelayReceiptValidation();
            }
            else
            {
                connectionOk = false;
            }
            if (CheckConnectionEnd != null)
            {
                CheckConnectionEnd(connectionOk);
            }
        }

	    private static void CheckGameStartResult(string result)
        {
            bool isErr = result.StartsWith("error:");
            
            if(isErr)
            {
                CheckErrors(result);
                LogedIn = 0;
            }
            else
            {
                string[] parts = result.Split(new char[] { ';' });

                if (parts.Length > 3)
                {
                    SessionId = parts[0];

                    if (Email == parts[3] && Email != string.Empty && Email != "-1")
                    {
                        LogedIn = 1;
                    }
                    else
                    {
                        LogedIn = 0;
                    }

                    SavePrefs();
                }
                else
                {
                    Debug.LogError("Error: GameStart operation invalid server response");
                    isErr = true;
                }
            }

            if (GameStartResponseRecieved != null)
            {
                GameStartResponseRecieved(isErr);
            }
        }

        private static void CheckSendProfileResult(string result)
        {
            bool isErr = result.StartsWith("error:");
            int errCode = 0;
            if (isErr)
            {
                errCode = CheckErrors(result);
                if (errCode == 20)
                {
                    RestoreCurrentUserProfile(false);
                }
            }
            else
            {
                LastProfileStoringDate = DateTime.Now;
                SavePrefs();
            }

            if (ProfileStoredResponse != null)
            {
                ProfileStoredResponse(errCode);
            }
        }

        private static void CheckUserRegisterResult(string result)
        {
            bool isErr = result.StartsWith("error:");
            int errCode = 0;

            if (isErr)
            {
                errCode = CheckErrors(result);
                LogedIn = 0;
            }
            else
            {
                string[] parts = result.Split(new char[] { ';' });

                if (parts.Length > 1)
                {
                    SessionId = parts[0];

                    Email = parts[1];

                    LogedIn = 1;

                    SavePrefs();
                }
                else
                {
                    Debug.LogError("Error: userRegister operation invalid server response");
                    errCode = -997;
                }
            }
            if (LoginResponse != null)
            {
                LoginResponse(errCode);
            }
        }
        
        private static void CheckLinkFacebookResult(string result)
        {
            bool isErr = result.StartsWith("error:");
            int errCode = 0;

            if (isErr)
            {
                errCode = CheckErrors(result);
            }

            if (errCode == 0 || errCode == 33)
            {
                string[] parts = result.Split(new char[] { ';' });

                if (parts.Length > 1)
                {
                    if (Profile.Current != null && !Profile.Current.Socialization.FacebookLinked)
                    {
                        Profile.Current.Socialization.LinkFacebookId(parts[1]);
                    }
                }
                else
                {
                    Debug.LogError("Error: Link facebook operation invalid server response:" + result);
                    errCode = -990;
                }
            }

            if(LinkFacebookResponse != null)
            {
                LinkFacebookResponse(errCode);
            }
        }

        private static void CheckRestoreProfileResult(string result)
        {
            bool isErr = result.StartsWith("error:");
            int errCode = 0;

            if (isErr)
            {
                errCode = CheckErrors(result);
            }
            else
            {
                string[] parts = result.Split(new char[] { ';' });

                if (parts.Length > 1)
                {                    
                    string receivedKey = ProfileEncoder.DecodeFrom64(parts[0]);                    
                    string key = ProfileEncoder.EncDec(receivedKey, ProfileEncoder.HandShakeKey);
                    string xml64 = parts[1];                    
                    string xml = ProfileEncoder.DecodeFrom64(xml64);                    
                    string xmldec = ProfileEncoder.EncDec(xml, key);

                    try
                    {
                        Profile profile = Profile.Load(xmldec, false);
                        ProfileManager.SetActiveProfile(profile);

                        if (parts.Length > 2 && !string.IsNullOrEmpty(parts[2]))
                        {
                            Debug.Log("UserId = " + parts[2]);
                            Profile.Current.ProfileId = parts[2];
                        }

                        Profile.Current.Save(false);
                        LogedIn = 0;

                        if (parts.Length > 3 && !string.IsNullOrEmpty(parts[3]))
                        {
                            GuiManager.ShowAlert("profile_has_been_restored", parts[3]);
                        }
                    }
                    catch (Exception exc)
                    {
                        errCode = -999;
                        Debug.LogError("Error: cannot parse received profile data: " + exc.Message);
                    }
                }
                else
                {
                    errCode = -997;
                    Debug.LogError("Error: Not all params RestoreProfile returned");
                }
            }

            if (RestoreProfileResponse != null)
            {
                RestoreProfileResponse(errCode);
            }
        }

        private static void CheckNeedRestoreProfileResult(string result)
        {
            bool isErr = result.StartsWith("error:");    
            if(isErr)
            {
                CheckErrors(result);
            }
            else if(result == "True")
            {
                RestoreCurrentUserProfile(false);
            }
        }

        private static void CheckReceiptVerification(string response)
        {
            bool isErr = response.StartsWith("error:");
            int errCode = 0;
            int verificationStatus = 21003;
            string bid = string.Empty;
            if (isErr)
            {
                errCode = CheckErrors(response);
                try
                {
                    int tokenStartIndex = response.IndexOf("Status:") + "Status:".Length;
                    int tokenEndIndex = response.IndexOf(";", tokenStartIndex);
                    string statusString = response.Substring(tokenStartIndex, tokenEndIndex - tokenStartIndex);
                    if (!int.TryParse(statusString, out verificationStatus))
                    {
                        Debug.LogError("cant parse verification status: " + statusString + "\r\nFull:" + response);
                    }
                }
                catch(Exception exc)
                {
                    errCode = -996;
                    Debug.Log("Error: can't recognize verification receipt response:" + exc.Message);
                }
            }
            else
            {
                string[] parts = response.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                if (parts.Length > 1)
                {                    
                    string receivedKey = ProfileEncoder.DecodeFrom64(parts[0]);                    
                    string key = ProfileEncoder.EncDec(receivedKey, ProfileEncoder.HandShakeKey);
                    string status = parts[1];
                    string statusDec = ProfileEncoder.DecodeFrom64(status);
                    string statusDecD = ProfileEncoder.EncDec(statusDec, key);

                    if (parts.Length > 2)
                    {
                        bid = parts[2];
                    }
                    
                    if(statusDecD != VerificationSuccessString)
                    {
                        verificationStatus = -999;
                        Debug.LogError("Error: CheckReceiptVerification has no errors but VerificationStatus != success");
                    }
                    else
                    {
                        verificationStatus = 0;
                    }
                }
                else
                {
                    verificationStatus = -995;
                    SaveReceiptForDelayValidation(receiptData64);
                    GuiManager.ShowAlert("error", "valid_server_not_response");
                    Debug.LogError("Error: CheckReceiptVerification has invalid server response:" + response);
                }
            }

            if (VerificationEnd != null)
            {
                VerificationEnd(errCode, verificationStatus, bid);
            }

            ReceiptVerified(receiptData64, errCode, verificationStatus, bid);
            WaitingReceiptVerificationAnswer = false;       
            receiptData64 = null;
        }
        
        private static void CheckForgetPasswordResult(string response)
        {
            bool isErr = response.StartsWith("error:");
            int errCode = 0;

            if(isErr)
            {
                errCode = CheckErrors(response);
            }

            if (SentEmailResponse != null)
            {
                SentEmailResponse(errCode);
            }
        }
        
        private static void CheckGetAllProfileResult(string response)
        {
            bool isErr = response.StartsWith("error:");
            int errCode = 0;
            List<ProfileLite> profiles = new List<ProfileLite>();

            if(isErr)
            {
				errCode = CheckErrors(response);
			}
            else
            {
				string[] parts = response.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries);
				foreach(string part in parts)
                {
					ProfileLite profile = ProfileLite.FromString(part);
					if(profile != null)
                    {
						profiles.Add(profile);
					}
				}
			}

            if (ReceiveAllProfiles != null)
            {
                ReceiveAllProfiles(errCode, profiles);
            }
		}
	    
        private static int CheckErrors(string errorString)
        {
            int errCode = 0;
            string errCodeString = errorString.Substring(errorString.IndexOf("code-") + 5, 3);

            if (!int.TryParse(errCodeString, out errCode))
            {
                Debug.LogError("cant parse error code: " + errCodeString + "\r\nFull:" + errorString);
                errCode = -998;
            }

            if (errCode == 1 || errCode == 9 || errCode == 3)
            {
                LogedIn = 0;
            }
            else if ((errCode >= 4 && errCode <= 21) || (errCode == 27 || errCode == 28 || FacebookManager.IsFacebookErrorCode(errCode)))
            {
                if (suppressErrors.Contains(errCode))
                {
                    Debug.LogWarning("Waring: Error received but was suppressed: error code:" + errCode);
                }
                else
                {
                    GuiManager.ShowAlert("error", "error_code_" + errCode);
                }
            }
            else
            {
                if (Version.IsDebug)
                {
                    Debug.LogError(errorString);
                    BBHelper.Show(errorString, false, 5f, HelperType.Alba);
                }
                else
                {
                    Analytics.LogEvent("DE Server", "Error " + errCode, errorString, 0);
                }
            }

            return errCode;
        }

        private static void RequestEndError(WwwRequest sender, string result)
        {		
            Debug.Log("RequestEndError Error = " + result);

            // A connection check that timed out is still answered, as a failed check.
            if (sender.OperationType == ServerOperationType.InitializeConnection && !sender.IsDone)
            {
                CheckInitializeConnectionResult(result);
            }

            if(result == "couldn't connect to host" || result == "500 Internal Server Error")
            {
                connectionOk = false;
            }
            else
            {                
                Debug.LogError("WWW request error:" + result);
            }            
            
            if(receiptData64 != null && sender.OperationType == ServerOperationType.KeyRequest)
            {
                if (!delayedReceipts.Contains(receiptData64))
                {
                    GuiManager.ShowAlert("error", "valid_server_not_response");
                    SaveReceiptForDelayValidation(receiptData64);
                }

                WaitingControl.Hide();
                WaitingReceiptVerificationAnswer = false;       
                receiptData64 = null;
            }
		}
        
		private static void RequestEndOk(WwwRequest sender, string result)
        {		
		    switch(sender.OperationType)
            {
                case ServerOperationType.InitializeConnection:                    
                    CheckInitializeConnectionResult(result);
                    break;
                case ServerOperationType.GameStart:                    
                    CheckGameStartResult(result);
                    break;
                case ServerOperationType.KeyRequest:                    
                    Debug.LogError("Do not use default handler");
                    break;
                case ServerOperationType.SendProfile:                    
                    CheckSendProfileResult(result);
                    break;
                case ServerOperationType.UserRegister:                    
                    CheckUserRegisterResult(result);
                    break;
                case ServerOperationType.RestoreProfile:
                case ServerOperationType.RestoreProfileSecure:
                    CheckRestoreProfileResult(result);
                    break;
                case ServerOperationType.CheckNeedToRestore:                    
                    CheckNeedRestoreProfileResult(result);
                    break;
                case ServerOperationType.VerifyReciept:                    
                    CheckReceiptVerification(result);
                    break;
                case ServerOperationType.VerifyAndroidBill:                    
                    CheckReceiptVerification(result);
                    break;
                case ServerOperationType.ForgetPassword:                    
                    CheckForgetPasswordResult(result);
                    break;
                case ServerOperationType.GetAllProfiles:
                    CheckGetAllProfileResult(result);
                    break;
                    
                case ServerOperationType.UserRegisterSecure:
                    CheckUserRegisterResult(result);
                    break;               
                
                case ServerOperationType.LinkFacebook:
                    CheckLinkFacebookResult(result);
                    break;
			}
		}
                
        #endregion
        #region Media     
                
        private static void LoadPrefs()
        {
            sessionId = PlayerPrefs.GetString("sid", string.Empty);

            var storedDateString = PlayerPrefs.GetString("lpsd", string.Empty);

            if(!string.IsNullOrEmpty(storedDateString))
            {
                long storedDateTicks = 0;

                if (long.TryParse(storedDateString, out storedDateTicks))
                {
                    LastProfileStoringDate = new DateTime(storedDateTicks);
                }
            }
        }

        private static void SavePrefs()
        {
            PlayerPrefs.SetString("sid", SessionId);

            PlayerPrefs.SetString("lpsd", LastProfileStoringDate.Ticks.ToString());

            PlayerPrefs.Save();

            if(Profile.Current != null)
            {
                Profile.Current.Save(true);
            }
        }

        private static void SaveReceiptForDelayValidation(string receipt64)
        {
            try
            {
                if (!delayedReceipts.Contains(receipt64))
                {
                    string path = ProfileManager.GetDelayedReceiptPath();

                    if (!DirectoryWrapper.Exists(path))
                    {
                        DirectoryWrapper.CreateDirectory(path);
                    }

                    string filename = path + "/" + DateTime.Now.Ticks + "_receipt";

                    FileWrapper.WriteAllText(filename, receiptData64);
                    delayedReceipts.Add(new DelayReceiptInfo(filename, receipt64));
                }
            }
            catch (Exception e)
            {
                Debug.Log("Error: save delay receipt failed: " + e.Message);                     
                GuiManager.ShowAlert("error", "cant_store_delay_receipt");
            }
        }

        private static void CheckDelayReceiptValidation()
        {
            try
            {
                string path = ProfileManager.GetDelayedReceiptPath();

                if (DirectoryWrapper.Exists(path))
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(path);
                    FileInfo[] files = directoryInfo.GetFiles("*_receipt");

                    foreach (FileInfo fileinfo in files)
                    {
                        DateTime verificationTime = new DateTime();
                        string ticksString = fileinfo.Name.Substring(0, fileinfo.Name.IndexOf('_'));
                        long ticks = -1;

                        if (long.TryParse(ticksString, out ticks))
                        {
                            verificationTime = new DateTime(ticks);
                        }

                        if (DateTime.Now > verificationTime)
                        {
                            string receipt = FileWrapper.ReadAllText(fileinfo.FullName);
                            delayedReceipts.Add(new DelayReceiptInfo(fileinfo.FullName, receipt));
                        }
                        else
                        {
                            Debug.LogError("Error: receipt data file has date > date now");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log("Error: read delay receipts failed: " + e.Message);
            }
        }

        private static void ReceiptVerified(string receiptData64, int errCode, int successStatus, string bid)
        {
            DelayReceiptInfo receiptInfo = delayedReceipts.RemoveReturn(receiptData64);

            if (receiptInfo != null)
            {
                try
                {
                    FileWrapper.Delete(receiptInfo.FullFilename);
                }
                catch (Exception e)
                {
                    Debug.LogError("Error: Can't delete delay receipt! " + e.Message);
                }

                if (successStatus == 0 && bid != string.Empty && Profile.Current != null)
                {
                    Product product = Product.GetProductBybundle(bid);
                    product.ProcessPurchase(Profile.Current);

                    string message = string.Format(Localization.Get("delay_verification_succes"), Localization.Get(Product.GetProductLocalizationNameByBundleId(bid)));

                    GuiManager.ShowAlert("Success", message);

                    Profile.Current.Save(true);                    
                    Analytics.LogEvent("In-app on " + Application.platform, "Purchase receipt delay verified", bid, 0);
                }
            }
        }        
        #endregion
    }
}
