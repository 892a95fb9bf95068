/*
 * Sets the callback shape that receives the finished WwwRequest and its result as a string.
 */
using ServerConnection;

namespace ServerConnection.Web
{
	public delegate void EndWwwRequestHandler(WwwRequest sender, string result);
}
