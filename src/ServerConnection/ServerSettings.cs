namespace ServerConnection
{
    /// <summary>
    /// Where the game's servers are. Empty keeps the addresses written in the code; else it takes the place of their scheme and host ("http://127.0.0.1:8085").
    /// </summary>
    public static class ServerSettings
    {
        public static string Address = string.Empty;

        public static string GetUrl(string url)
        {
            if (string.IsNullOrEmpty(Address))
            {
                return url;
            }

            int pathStart = url.IndexOf('/', url.IndexOf("//") + 2);
            return Address.TrimEnd('/') + url.Substring(pathStart);
        }
    }
}
