using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

/// <summary>
/// Utils for work with FaceBook result jsons
/// </summary>
public class FacebookUtils
{
    /// <summary>
    /// Get user ids from app request response
    /// Response result have such format:
    /// {"request":"&lt;request id&gt;","to":["&lt;user id&gt;","&lt;user id&gt;"]}
    /// </summary>
    public static List<string> GetAppRequestResponseUsers(string respose)
    {
        // Returns null, not an empty list, when the response is not a JSON object or has no "to"
        // array.
        List<string> users = null;
        var json = Json.Deserialize(respose) as Dictionary<string, object>;
        if (json != null)
        {
            object toObject;
            json.TryGetValue("to", out toObject);
            List<object> usersObject = toObject as List<object>;
            if (usersObject != null)
            {
                users = new List<string>(usersObject.Count);
                foreach (var userId in usersObject)
                {
                    // Entries that are not strings are added as null.
                    users.Add(userId as string);
                }
            }
        }
        return users;
    }

    /// <summary>
    /// Get scores from json as list:
    /// Example:
    /// {
    ///  "data": [
    /// {
    ///    "score": 262670,
    ///    "user": {
    ///    "id": "&lt;user id&gt;"
    ///    }
    ///  },
    /// {
    ///    "score": 262670,
    ///    "user": {
    ///    "id": "&lt;user id&gt;"
    ///    }
    /// }
    /// </summary>
    public static List<object> DeserializeScores(string response)
    {
        // The response must be a JSON object. A missing "data" key yields an empty list.
        var dataSet = Json.Deserialize(response) as Dictionary<string, object>;
        object scoreObject;
        List<object> scoresDataSet = new List<object>();
        if (dataSet.TryGetValue("data", out scoreObject))
        {
            // The cast throws if "data" is present but not an array.
            scoresDataSet = (List<object>)scoreObject;
        }
        return scoresDataSet;
    }

    /// <summary>
    /// Get friends data sets from json string.
    /// Currently returns an empty list.
    /// </summary>
    public static List<FacebookFrienditem> DeserializeJSONFriends(string json)
    {
        List<FacebookFrienditem> friends = new List<FacebookFrienditem>();
        return friends;
    }

    /// <summary>
    /// Get Facebook url for load picture
    /// </summary>
    /// <param name="facebookID"></param>
    /// <param name="type">square small normal large</param>
    /// <returns></returns>
    public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
    {
        // For example, ("42", 128, 128) gives "/42/picture?g&width=128&height=128", and ("42")
        // alone gives "/42/picture".
        var url = string.Format("/{0}/picture", facebookID);
        string query = width != null ? "&width=" + width : string.Empty;
        query += height != null ? "&height=" + height : string.Empty;
        query += type != null ? "&type=" + type : string.Empty;
        if (query != string.Empty)
        {
            url += "?g" + query;
        }
        return url;
    }
}
