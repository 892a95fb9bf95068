/*
 * Builds Message objects from a JSON reply. ParseList hands each parsed item to FromJson, which
 * fills the fields only when the base Read accepts the data.
 */
using System;
using System.Collections.Generic;
using UnityUtils;

namespace GameCenterUtils.Models
{
    /// <summary>
    /// A chat message or a game invite between two players.
    /// </summary>
    public class Message : JsonBase
    {
        public int Id { get; private set; }
        public MessageType MessageType { get; private set; }
        public int SentUserId { get; private set; }
        public int ToUserId { get; private set; }
        public string Title { get; private set; }
        public string Text { get; private set; }

        public static List<Message> ParseList(string json)
        {
            return ParseList(json, FromJson);
        }

        private static Message FromJson(Dictionary<string, object> data, string json)
        {
            Message message = new Message();
            // When Read fails, the message is still returned with its fields left at their
            // defaults.
            if (message.Read(data, json))
            {
                message.Id = GetInt(data, "Id");
                // Enum.Parse is case-sensitive and throws for any name other than Message or
                // Invite.
                message.MessageType = (MessageType)Enum.Parse(typeof(MessageType), GetString(data, "MessageType"));
                message.SentUserId = GetInt(data, "SentUserId");
                message.ToUserId = GetInt(data, "ToUserId");
                message.Title = GetString(data, "Title");
                message.Text = GetString(data, "Text");
            }
            return message;
        }
    }
}
