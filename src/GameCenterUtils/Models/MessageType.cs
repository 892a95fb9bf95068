/*
 * Values that Message.FromJson parses by name from the MessageType field.
 */
namespace GameCenterUtils.Models
{
    public enum MessageType
    {
        Message,
        Invite
    }
}
