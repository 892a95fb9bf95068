using System.Collections.Generic;
using UnityUtils;

namespace GameCenterUtils.Models
{
    /// <summary>
    /// A list reply that failed holds one item with the error.
    /// </summary>
    public static class JsonListExtensions
    {
        public static bool HasError<T>(this List<T> list) where T : JsonBase
        {
            return list.Exists(item => item.HasError);
        }

        public static string GetError<T>(this List<T> list) where T : JsonBase
        {
            T failed = list.Find(item => item.HasError);
            return failed != null ? failed.Error : string.Empty;
        }
    }
}
