/*
 * Carries an outgoing chat message as a type string, a string-to-string parameter map and a sender
 * name, all plain settable properties.
 */
using System.Collections.Generic;

namespace ChatServer.Definition.Packet
{
    public class SendMessagePacket
    {
        // 메시지 타입
        string _messageType = null;
        // 메시지 Parameters
        Dictionary<string, string> _messageParameters = null;
        // 송신자 이름
        string _senderName = null;



        public string MessageType
        {
            get => _messageType;
            set => _messageType = value;
        }
        /// <summary>
        /// No constructor creates this map, so it stays null until a caller assigns one.
        /// </summary>
        public Dictionary<string, string> MessageParameters
        {
            get => _messageParameters;
            set => _messageParameters = value;
        }
        public string SenderName
        {
            get => _senderName;
            set => _senderName = value;
        }
    }
}
