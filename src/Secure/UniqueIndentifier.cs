/*
 * Returns a device id stored in PlayerPrefs under "devId" and falls back to
 * SystemInfo.deviceUniqueIdentifier; only GetEncodeDeviceId saves that fallback.
 */
using UnityEngine;

namespace Secure
{
    public static class UniqueIndentifier
    {
        public static string GetEncodeDeviceId
        {
            get
            {
                string result = PlayerPrefs.GetString("devId");
                // An empty stored string counts as missing, so the system id is written and saved
                // at that point.
                if (string.IsNullOrEmpty(result))
                {
                    result = SystemInfo.deviceUniqueIdentifier;
                    PlayerPrefs.SetString("devId", result);
                    PlayerPrefs.Save();
                }
                return result;
            }
        }

        public static string GetDecodeDeviceId
        {
            get
            {
                string result = PlayerPrefs.GetString("devId");
                string unity = SystemInfo.deviceUniqueIdentifier;
                // A stored id is returned whether or not it equals the system id; when none is
                // stored, the system id is returned but not saved.
                if (!string.IsNullOrEmpty(result))
                {
                    if (result != unity)
                    {
                        return result;
                    }
                    return unity;
                }
                return unity;
            }
        }
    }
}
