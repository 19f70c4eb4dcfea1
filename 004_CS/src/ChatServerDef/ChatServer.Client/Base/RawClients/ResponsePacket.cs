using ChatServer.Definition.Packet;

namespace ChatServer.Client.Base.RawClients
{
    /// <summary>
    /// The chat server's answer: the call's result, or why it was halted, and the user data once it changes.
    /// </summary>
    public class ResponsePacket<T>
    {
        public T Result { get; set; }
        public string HaltReason { get; set; }
        public UserData UserData { get; set; }
    }
}
