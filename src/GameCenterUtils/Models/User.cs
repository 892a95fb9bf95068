/*
 * Builds User objects from JSON. Parse reads one object and ParseList reads many, and both fill
 * fields through FromJson only when the base Read accepts the data.
 */
using System.Collections.Generic;
using UnityUtils;

namespace GameCenterUtils.Models
{
    /// <summary>
    /// A player of the player service.
    /// </summary>
    public class User : JsonBase
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        public bool IsOnline { get; private set; }

        public static User Parse(string json)
        {
            return FromJson(Read(json), json);
        }

        public static List<User> ParseList(string json)
        {
            return ParseList(json, FromJson);
        }

        private static User FromJson(Dictionary<string, object> data, string json)
        {
            User user = new User();
            if (user.Read(data, json))
            {
                user.Id = GetInt(data, "Id");
                user.Name = GetString(data, "Name");
                // Only a boolean true counts as online. A missing key, the string "true" or the
                // number 1 gives false.
                user.IsOnline = data.ContainsKey("IsOnline") && true.Equals(data["IsOnline"]);
            }
            return user;
        }
    }
}
