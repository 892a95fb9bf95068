/*
 * Wraps a JSON reply so that callers can check HasError and Error. The text goes through
 * Json.Deserialize, and each object found is handed, together with the whole reply text, to the
 * instance Read. GetInt and GetString then pull fields, falling back to 0 or an empty string.
 * ParseList builds subtype lists through a parse function that the caller gives.
 */
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace UnityUtils
{
    /// <summary>
    /// A JSON reply of the player service; a reply with "Error", or one that is no JSON at all, has an error.
    /// </summary>
    public class JsonBase
    {
        public bool HasError { get; private set; }
        public string Error { get; private set; }

        public static JsonBase Parse(string json)
        {
            JsonBase result = new JsonBase();
            // Read(json) yields null for an array, a bare value or bad text, so such a reply gets
            // its whole text as its Error.
            result.Read(Read(json), json);
            return result;
        }

        /// <summary>
        /// Reads the error of the reply; false when it has one.
        /// </summary>
        protected bool Read(Dictionary<string, object> data, string json)
        {
            if (data == null)
            {
                HasError = true;
                Error = json;
            }
            else if (data.ContainsKey("Error") && data["Error"] != null)
            {
                // An Error key whose value is JSON null counts as no error.
                HasError = true;
                Error = data["Error"].ToString();
            }
            return !HasError;
        }

        protected static Dictionary<string, object> Read(string json)
        {
            return Json.Deserialize(json) as Dictionary<string, object>;
        }

        protected static List<T> ParseList<T>(string json, Func<Dictionary<string, object>, string, T> parse) where T : JsonBase
        {
            List<T> list = new List<T>();
            object data = Json.Deserialize(json);
            List<object> items = data as List<object>;

            // Text that is not an array still gives a one-item list: "{...}" gives one item, while
            // "[{...},{...}]" gives two.
            if (items == null)
            {
                list.Add(parse(data as Dictionary<string, object>, json));
                return list;
            }

            foreach (object item in items)
            {
                list.Add(parse(item as Dictionary<string, object>, json));
            }
            return list;
        }

        protected static int GetInt(Dictionary<string, object> data, string key)
        {
            // A missing or null key gives 0; a number outside the int range makes Convert.ToInt32
            // throw.
            return data.ContainsKey(key) && data[key] != null ? Convert.ToInt32(data[key]) : 0;
        }

        protected static string GetString(Dictionary<string, object> data, string key)
        {
            return data.ContainsKey(key) && data[key] != null ? data[key].ToString() : string.Empty;
        }
    }
}
