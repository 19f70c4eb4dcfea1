/*
 * Holds one received chat message as plain settable properties: the sender's IDs and name, a UTC
 * write time, a type string and string-to-string parameters, with no checks in any setter.
 */
using System.Collections.Generic;
using gartaVel.Engine.Time;

namespace ChatServer.Definition.Packet
{
    public class ReceiveMessagePacket
    {
        string _gameUserID = null;
        string _publicUserCode = null;
        string _senderName = null;
        UTCDateTime _writeTime;
        string _messageType = null;
        Dictionary<string, string> _messageParameters = null;

        public ReceiveMessagePacket()
        {
            // Start with an empty map so callers can add parameters to a new packet at once; the
            // setter can still replace it with null later.
            _messageParameters = new Dictionary<string, string>();
        }

        public string GameUserID
        {
            get => _gameUserID;
            set => _gameUserID = value;
        }
        public string PublicUserCode
        {
            get => _publicUserCode;
            set => _publicUserCode = value;
        }
        public string SenderName
        {
            get => _senderName;
            set => _senderName = value;
        }
        public UTCDateTime WriteTime
        {
            get => _writeTime;
            set => _writeTime = value;
        }
        public string MessageType
        {
            get => _messageType;
            set => _messageType = value;
        }
        public Dictionary<string, string> MessageParameters
        {
            get => _messageParameters;
            set => _messageParameters = value;
        }
    }
}
