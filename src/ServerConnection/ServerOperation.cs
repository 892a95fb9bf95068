/*
 * Describes one request to the game server: an operation type, optional query parameters and an
 * optional POST body. Execute builds a URL from the server base address, the operation's short
 * code and each parameter after an ampersand, then queues it with WebRequestManager. The finished
 * request goes to the success or the error handler depending on whether it reports an error.
 * GetOperationTypeString maps each operation type to its short code.
 */
using UnityEngine;
using System.Text;
using Assets.Scripts.Utils;
using ServerConnection.Web;

namespace ServerConnection
{
    public class ServerOperation
    {
        /// <summary>
        /// Short codes appended right after the base address; each is tied to one
        /// ServerOperationType in GetOperationTypeString.
        /// </summary>
        public const string GameStartString = "st";
        public const string UserRegisterString = "ur";
        public const string KeyRequestString = "kr";
        public const string SendProfileString = "sp";
        public const string InitializeConnectionString = "ic";
        public const string RestoreProfileString = "rp";
        public const string CheckNeedToRestoreString = "nr";
        public const string VerifyRecieptString = "vr";
        public const string ForgetPasswordString = "fp";
        public const string GetAllProfilesString = "gp";
        public const string VerifyAndroidBillString = "sap";
        public const string SendAmazonPurshaseString = "samzp";
        public const string UserRegisterSecureString = "ursec";
        public const string LinkFacebookString = "lnkfb";
        public const string RestoreProfileSecureString = "rpsec";

        /// <summary>
        /// Base request address, passed through ServerSettings.GetUrl before use.
        /// </summary>
        private const string wwwRequestString = "http://game-backend.example/decontr.ashx?cc=";

        private ServerOperationType _opType;
        private GetParam[] getParams;
        /// <summary>
        /// Left null by the first two constructors.
        /// </summary>
        public string postData;

        public ServerOperation(ServerOperationType type)
        {
            _opType = type;
        }

        public ServerOperation(ServerOperationType type, params GetParam[] getParams)
        {
            _opType = type;
            this.getParams = getParams;
        }

        public ServerOperation(ServerOperationType type, string POST, params GetParam[] getParams)
        {
            _opType = type;
            this.getParams = getParams;
            postData = POST;
        }

        /// <summary>
        /// Timeout value handed to WebRequestManager for every operation; its unit is defined by
        /// that manager.
        /// </summary>
        private static int defaultTimeout = 10;

        public ServerOperationType Type
        {
            get
            {
                return _opType;
            }
            set
            {
                _opType = value;
            }
        }
        public void Execute(EndWwwRequestHandler responseOk, EndWwwRequestHandler responseError)
        {
            // E.g. KeyRequest with parameters p and q yields GetUrl(base) + "kr" + "&" + p + "&" +
            // q, each parameter written by its ToString; an unknown type adds an empty code.
            string url = ServerSettings.GetUrl(wwwRequestString) + GetOperationTypeString(_opType) + GetOtherParams();
            if (Version.IsDebug)
            {
                UnityEngine.Debug.Log(url);
            }
            // Type is read at call time, so changing it after construction changes both the code
            // in the URL and the type passed here.
            WebRequestManager.AddWebRequest(Type, url, postData, defaultTimeout,
                (WwwRequest sender, string result) =>
                {
                    // Both handlers are invoked without a null check, so callers must supply both.
                    if (!sender.HasError)
                    {
                        responseOk(sender, result);
                    }
                    else
                    {
                        responseError(sender, result);
                    }
                });
        }

        /// <summary>
        /// Returns an empty string when the operation was built without parameters; each parameter
        /// gets a leading '&amp;' because the URL already carries its first query parameter.
        /// </summary>
        private string GetOtherParams()
        {
            if (getParams != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var param in getParams)
                {
                    sb.Append("&");
                    sb.Append(param.ToString());
                }
                return sb.ToString();
            }
            return string.Empty;
        }

        public static string GetOperationTypeString(ServerOperationType _opType)
        {
            switch (_opType)
            {
                case ServerOperationType.GameStart:
                    return GameStartString;
                case ServerOperationType.UserRegister:
                    return UserRegisterString;
                case ServerOperationType.KeyRequest:
                    return KeyRequestString;
                case ServerOperationType.SendProfile:
                    return SendProfileString;
                case ServerOperationType.InitializeConnection:
                    return InitializeConnectionString;
                case ServerOperationType.RestoreProfile:
                    return RestoreProfileString;
                case ServerOperationType.CheckNeedToRestore:
                    return CheckNeedToRestoreString;
                case ServerOperationType.VerifyReciept:
                    return VerifyRecieptString;
                case ServerOperationType.ForgetPassword:
                    return ForgetPasswordString;
                case ServerOperationType.GetAllProfiles:
                    return GetAllProfilesString;
                case ServerOperationType.VerifyAndroidBill:
                    return VerifyAndroidBillString;
                case ServerOperationType.SendAmazonPurshase:
                    return SendAmazonPurshaseString;
                case ServerOperationType.UserRegisterSecure:
                    return UserRegisterSecureString;
                case ServerOperationType.LinkFacebook:
                    return LinkFacebookString;
                case ServerOperationType.RestoreProfileSecure:
                    return RestoreProfileSecureString;
                case ServerOperationType.TEST:
                    return "test";
                default:
                    // Logs and returns an empty code, so the request is still sent, just without
                    // an operation code.
                    Debug.LogError("Error: Operation \"" + _opType + "\" has no string interpretation");
                    return string.Empty;
            }
        }


    }
}

/// <summary>
/// Component that shows text on an assigned UILabel.
/// </summary>
public class DebugLabelFB : UnityBehaviour
{
    public UILabel Label;
    private float currentTime;
    public float updateTime = 1f;

    private void Start()
    {
        currentTime = Time.time;

    }

    /// <summary>
    /// Does nothing when no label is assigned.
    /// </summary>
    public void Log(string text)
    {
        if (Label != null)
        {
            Label.text = text;
        }
    }
}
