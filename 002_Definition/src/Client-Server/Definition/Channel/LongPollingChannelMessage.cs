using ChatServer.Definition.Packet;



namespace ChatServer.Definition.Channel
{
    /// <summary>
    /// 채널의 메시지를 LongPolling으로 받을 때 Json화 하여 보낼 Class
    /// </summary>
    public class LongPollingChannelMessage
    {
        /// <summary>
        /// Stays null until assigned, so a message with nothing set has no array rather than an
        /// empty one. Readers must check for null.
        /// </summary>
        ReceiveMessagePacket[] _generalChannelMessage = null;

        public ReceiveMessagePacket[] GeneralChannelMessages
        {
            get => _generalChannelMessage;
            set => _generalChannelMessage = value;
        }
    }
}
