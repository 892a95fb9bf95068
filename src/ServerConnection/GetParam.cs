using System;

namespace ServerConnection
{
    /// <summary>
    /// One query parameter of a server request, its value escaped for the url.
    /// </summary>
    public class GetParam
    {
        private readonly string name;
        private readonly string value;

        public GetParam(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        public override string ToString()
        {
            return name + "=" + Uri.EscapeDataString(value ?? string.Empty);
        }
    }
}
