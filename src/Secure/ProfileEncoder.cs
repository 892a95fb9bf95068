using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Linq;
using System.Text;
using Assets.Scripts.Utils;
using Object = System.Object;

namespace Secure
{
    public static class ProfileEncoder
    {
        public static string HandShakeKey = "HANDSHAKE_KEY_PLACEHOLDER";
        private static string EncodeValidation = "valid";

        public static string Encode(string raw)
        {
            // The marker prefix is what lets Decode tell a correct key from a wrong one.
            string withV = EncodeValidation + raw;

            string encodedWithGlobalSaltpart = ProfileEncoder.EncDec(withV, UniqueIndentifier.GetEncodeDeviceId);
            // A round trip through the decode key must reproduce the prefixed text; when it does
            // not, the raw text is returned unencoded instead of a string that could not be read
            // back.
            string encoded = ProfileEncoder.EncDec(encodedWithGlobalSaltpart, UniqueIndentifier.GetDecodeDeviceId);

            if (String.Compare(withV, encoded, StringComparison.Ordinal) != 0)
            {
                Debug.LogError(withV + "\n" + encoded.ToString());
                return raw;
            }
            return encodedWithGlobalSaltpart;
        }

        public static string Decode(string encoded)
        {
            string decoded = EncDec(encoded, UniqueIndentifier.GetDecodeDeviceId);

            if (!decoded.StartsWith(EncodeValidation))
            {
                Debug.LogWarning("Decoding failed: mismatch Validation bytes, maybe not encoded or encoded on other device trying decode with other key");
                // Retries with the Unity device identifier, for data written with that key.
                decoded = EncDec(encoded, UnityEngine.SystemInfo.deviceUniqueIdentifier);
                Debug.LogError("decoding with key2");
                if (!decoded.StartsWith(EncodeValidation))
                {
                    Debug.LogError("Decoding failed: all keys are invalid");
                    // When no key yields the marker, the input is returned as it came, so the
                    // result alone does not show whether decoding succeeded.
                    return encoded;
                }
            }
            return decoded.Substring(EncodeValidation.Length);
        }

        /// <summary>
        /// XORs each char with the key char at the same position modulo the key length; the key
        /// must be non-empty since key[0] is read. The same call both encodes and decodes, because
        /// XOR with the same key undoes itself.
        /// </summary>
        public static string EncDec(string targetString, string key)
        {
            var res = new StringBuilder();
            int j = 0;

            for (int i = 0; i < targetString.Length; i++)//source
            {
                if (j >= key.Length)
                {
                    j = 0;
                }

                int xor = key[j];
                char ch = targetString[i];

                int encoded = ch ^ xor;
                char encodedChar = (char)encoded;
                if (IsForbiddenSymbol(encodedChar))
                {
                    // When ch equals the key char the XOR would give '\0', so ch is kept; decoding
                    // meets the same case and keeps it too, so the round trip still holds.
                    encodedChar = ch;
                }
                res.Append(encodedChar);

                ++j;
            }

            return res.ToString();
        }

        private static bool IsForbiddenSymbol(char c)
        {
            return c == '\0';
        }

        /// <summary>
        /// Defaults to UTF-8 when no encoding is given; DecodeFrom64 must use the same encoding to
        /// get the text back.
        /// </summary>
        public static string EncodeTo64(string toEncode, Encoding encoder = null)
        {
            if (encoder == null)
            {
                encoder = Encoding.UTF8;
            }

            byte[] toEncodeAsBytes = encoder.GetBytes(toEncode);
            string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
            return returnValue;
        }

        public static string DecodeFrom64(string encodedData, Encoding decoder = null)
        {
            if (decoder == null)
            {
                decoder = Encoding.UTF8;
            }

            // Throws FormatException when the input is not valid Base64.
            byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
            string returnValue = decoder.GetString(encodedDataAsBytes);
            return returnValue;
        }
    }
}
