/*
 * Turns received chat packets into display items: it looks up a template for a message type,
 * formats the packet with it and runs the text through the swear filter. The template list is
 * loaded from the ChatMessageTemplate JSON spec on the first lookup and kept in a static field for
 * later calls.
 */
using System.Collections.Generic;
using System.Linq;
using Assets._02.Scripts.MessageFormatters;
using Assets._10.Shared.Scripts.Spec.JsonSpecLoader;
using ChatServer.Definition.Packet;

namespace Assets._02.Scripts.Chat
{
    class ChatMessageTemplateProcessor
    {
        /// <summary>
        /// Null until the first GetMessageTemplate call loads it.
        /// </summary>
        static List<ChatMessageTemplateData> chatMessageTemplate;

        public static ChatMessageListItem GenerateChatMessageListItem(ReceiveMessagePacket message)
        {
            return GenerateChatMessageListItem(message.MessageType, message);
        }

        /// <summary>
        /// messageType picks the template and may differ from message.MessageType; ChatBottomBar
        /// passes sender_name variants to format only the sender prefix.
        /// </summary>
        public static ChatMessageListItem GenerateChatMessageListItem(string messageType, ReceiveMessagePacket message)
        {
            var id = GetMessageTemplate(messageType);
            
            // Writes into the packet's own parameter dictionary, so the packet keeps the
            // sender_name key and the returned item's Parameters is that same dictionary.
            message.MessageParameters["sender_name"] = message.SenderName;
            
            var chatMessage = MessageFormatter.ChatMessageFormat(id.MessageTemplateName, message);
            var filterdMessage = GameInstance.Instance.SwearFilter.Replace(chatMessage);

            return new ChatMessageListItem
            {
                GameUserID = message.GameUserID,
                Message = filterdMessage,
                Parameters = message.MessageParameters,
                ActionType = id.ActionType,
                SenderName = message.SenderName,
            };
        }

        private static void LoadMailTemplate()
        {
            chatMessageTemplate = JsonSpecLoader.Load<List<ChatMessageTemplateData>>("ChatMessageTemplate");
        }

        public static ChatMessageTemplateData GetMessageTemplate(string messageType)
        {
            if (chatMessageTemplate == null)
            {
                LoadMailTemplate();
            }

            var item = chatMessageTemplate.FirstOrDefault(r => r.MessageType == messageType);

            // Falls back to the entry whose MessageType is "unknown", and returns null when
            // neither entry exists.
            return item ?? chatMessageTemplate.FirstOrDefault(r => r.MessageType == "unknown");
        }
    }
}
