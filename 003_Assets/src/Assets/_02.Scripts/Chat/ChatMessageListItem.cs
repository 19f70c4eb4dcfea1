/*
 * Plain data for chat display: ChatMessageListItem is a formatted message ready for the UI, and
 * ChatMessageTemplateData is one entry of the JSON template list, mapping a message type to its
 * action type and template name.
 */
using System.Collections.Generic;

namespace Assets._02.Scripts.Chat
{
    public class ChatMessageListItem
    {
        public string Message { get; set; }
        public string ActionType { get; set; }

        public Dictionary<string, string> Parameters { get; set; }

        public string GameUserID { get; set; }

        //실제 유저 이름이 저장됨
        public string SenderName { get; set; }

    }

    class ChatMessageTemplateData
    {
        public string MessageType { get; set; }
        public string ActionType { get; set; }
        public string MessageTemplateName { get; set; }
    }
}
