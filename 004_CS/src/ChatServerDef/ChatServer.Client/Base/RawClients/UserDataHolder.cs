using ChatServer.Definition.Packet;

namespace ChatServer.Client.Base.RawClients
{
    /// <summary>
    /// The chat user's data, shared by the channels' clients; the server hands it out at login.
    /// </summary>
    public class UserDataHolder
    {
        public UserData UserData { get; set; }

        public UserDataHolder()
        {
            UserData = new UserData();
        }
    }
}
