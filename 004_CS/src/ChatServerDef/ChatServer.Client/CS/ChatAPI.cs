/*
 * Exposes chat server calls as typed methods grouped into services, each of which packs its
 * arguments into an object array and hands them, with a fixed route string, to a RawClient.
 * ChatAPI builds two RawClients, one on the default web client and one on the long-polling web
 * client, and gives both the same UserDataHolder, serializer and failover delegate. It then passes
 * both clients to every service. Of the service methods here, only GetMessage goes through the
 * long-polling client, and every other call uses the default client. Each call has three
 * overloads: with a callback and a failover, with a callback only, and with neither.
 */
namespace ChatServer.Client
{
    public class ChatAPI
    {
        /// <summary>
        /// Reads from the same holder instance that the constructor gives to both RawClients,
        /// exposed only through the read-only interface type.
        /// </summary>
        public ChatServer.Definition.Packet.IUserDataReadOnly UserData { get { return userDataHolder.UserData; } }
        /// <summary>
        /// Initialized before the constructor body runs, so it already exists when the constructor
        /// hands it to both RawClients; each ChatAPI owns exactly one.
        /// </summary>
        private ChatServer.Client.Base.RawClients.UserDataHolder userDataHolder = new ChatServer.Client.Base.RawClients.UserDataHolder();


        /// <summary>
        /// Builds both RawClients before any service, because every service stores references to
        /// the two clients. The same defaultFailover goes to both clients. The failOver argument on
        /// service overloads is passed to RawRequest separately, per call.
        /// </summary>
        public ChatAPI(
            Inn.Network.API.Definitions.Network.IWebClient defaultChannel,
            Inn.Network.API.Definitions.Network.IWebClient longPollingChannel,
            gartaVel.Engine.Serialize.SerializerWrapper.ISerializerWrapper serializerWrapper,
        ChatServer.Client.Base.RawClients.FailoverDelegate defaultFailover
        )
        {
            // The integer argument is 0 here and 1 for the long-polling client, so the two clients
            // are given different values.
            ChatServer.Client.Base.RawClients.RawClient defaultChannelClient = new ChatServer.Client.Base.RawClients.RawClient(defaultChannel, serializerWrapper, userDataHolder, 0, defaultFailover);
            ChatServer.Client.Base.RawClients.RawClient longPollingChannelClient = new ChatServer.Client.Base.RawClients.RawClient(longPollingChannel, serializerWrapper, userDataHolder, 1, defaultFailover);
            // Every service receives both clients, whichever one its methods actually send
            // through.
            this.Auth = new ChatServer.Client.Services.AuthService(defaultChannelClient, longPollingChannelClient);
            this.GeneralChannel = new ChatServer.Client.Services.GeneralChannelService(defaultChannelClient, longPollingChannelClient);
            this.LongPollingChannel = new ChatServer.Client.Services.LongPollingChannelService(defaultChannelClient, longPollingChannelClient);
            this.Test = new ChatServer.Client.Services.TestService(defaultChannelClient, longPollingChannelClient);

        }

        /// <summary>
        /// Each backing field is assigned only in the constructor, because the property setters are
        /// private.
        /// </summary>
        private Services.AuthService _Auth;
        public Services.AuthService Auth { get => _Auth; private set => _Auth = value; }
        private Services.GeneralChannelService _GeneralChannel;
        public Services.GeneralChannelService GeneralChannel { get => _GeneralChannel; private set => _GeneralChannel = value; }
        private Services.LongPollingChannelService _LongPollingChannel;
        public Services.LongPollingChannelService LongPollingChannel { get => _LongPollingChannel; private set => _LongPollingChannel = value; }
        private Services.TestService _Test;
        public Services.TestService Test { get => _Test; private set => _Test = value; }
    }
}
namespace ChatServer.Client.Services
{
    /// <summary>
    /// Wraps the login call, which is sent through the default channel client.
    /// </summary>
    public class AuthService
    {
        ChatServer.Client.Base.RawClients.RawClient defaultChannelClient;
        ChatServer.Client.Base.RawClients.RawClient longPollingChannelClient;

        public AuthService(ChatServer.Client.Base.RawClients.RawClient defaultChannelClient, ChatServer.Client.Base.RawClients.RawClient longPollingChannelClient)
        {
            this.defaultChannelClient = defaultChannelClient;
            this.longPollingChannelClient = longPollingChannelClient;
        }

        /// <summary>
        /// The five arguments go into the array in this order, which is the order handed to
        /// RawRequest for this route, so reordering them changes the request.
        /// </summary>
        public void Login(Inn.Network.API.Definitions.Types.PlatformTypes platformType, string gameServerAccessToken, string gameUserID, string userName, Inn.Network.API.Definitions.Types.LanguageType language, ChatServer.Client.Base.RawClients.CallbackDelegate callback, ChatServer.Client.Base.RawClients.FailoverDelegate failOver) { defaultChannelClient.RawRequest("/ChatServer/Implementation/Services/AuthService/Login", new object[] { platformType, gameServerAccessToken, gameUserID, userName, language }, callback, failOver); }
        /// <summary>
        /// Same request without a per-call failover; RawRequest's three-argument form handles
        /// failure without one.
        /// </summary>
        public void Login(Inn.Network.API.Definitions.Types.PlatformTypes platformType, string gameServerAccessToken, string gameUserID, string userName, Inn.Network.API.Definitions.Types.LanguageType language, ChatServer.Client.Base.RawClients.CallbackDelegate callback) { defaultChannelClient.RawRequest("/ChatServer/Implementation/Services/AuthService/Login", new object[] { platformType, gameServerAccessToken, gameUserID, userName, language }, callback); }
        /// <summary>
        /// No callback is passed, so the caller gets no result through this overload.
        /// </summary>
        public void Login(Inn.Network.API.Definitions.Types.PlatformTypes platformType, string gameServerAccessToken, string gameUserID, string userName, Inn.Network.API.Definitions.Types.LanguageType language) { defaultChannelClient.RawRequest("/ChatServer/Implementation/Services/AuthService/Login", new object[] { platformType, gameServerAccessToken, gameUserID, userName, language }); }
    }
}
namespace ChatServer.Client.Services
{
    /// <summary>
    /// Chat message and channel-switch calls, all sent through the default channel client.
    /// </summary>
    public class GeneralChannelService
    {
        ChatServer.Client.Base.RawClients.RawClient defaultChannelClient;
        ChatServer.Client.Base.RawClients.RawClient longPollingChannelClient;

        public GeneralChannelService(ChatServer.Client.Base.RawClients.RawClient defaultChannelClient, ChatServer.Client.Base.RawClients.RawClient longPollingChannelClient)
        {
            this.defaultChannelClient = defaultChannelClient;
            this.longPollingChannelClient = longPollingChannelClient;
        }

        /// <summary>
        /// The packet is the only element of the argument array. The callback is the non-generic
        /// CallbackDelegate, so no typed result is requested.
        /// </summary>
        public void SendMessage(ChatServer.Definition.Packet.SendMessagePacket message, ChatServer.Client.Base.RawClients.CallbackDelegate callback, ChatServer.Client.Base.RawClients.FailoverDelegate failOver) { defaultChannelClient.RawRequest("/ChatServer/Implementation/Services/GeneralChannelService/SendMessage", new object[] { message }, callback, failOver); }
        public void SendMessage(ChatServer.Definition.Packet.SendMessagePacket message, ChatServer.Client.Base.RawClients.CallbackDelegate callback) { defaultChannelClient.RawRequest("/ChatServer/Implementation/Services/GeneralChannelService/SendMessage", new object[] { message }, callback); }
        public void SendMessage(ChatServer.Definition.Packet.SendMessagePacket message) { defaultChannelClient.RawRequest("/ChatServer/Implementation/Services/GeneralChannelService/SendMessage", new object[] { message }); }

        /// <summary>
        /// Uses RawRequest&lt;bool&gt;, so the callback receives a bool result for the channel
        /// change.
        /// </summary>
        public void ChangeChannel(int channelIndex, ChatServer.Client.Base.RawClients.CallbackDelegate<bool> callback, ChatServer.Client.Base.RawClients.FailoverDelegate failOver) { defaultChannelClient.RawRequest<bool>("/ChatServer/Implementation/Services/GeneralChannelService/ChangeChannel", new object[] { channelIndex }, callback, failOver); }
        public void ChangeChannel(int channelIndex, ChatServer.Client.Base.RawClients.CallbackDelegate<bool> callback) { defaultChannelClient.RawRequest<bool>("/ChatServer/Implementation/Services/GeneralChannelService/ChangeChannel", new object[] { channelIndex }, callback); }
        /// <summary>
        /// Calls the non-generic RawRequest, since there is no callback here to receive the bool.
        /// </summary>
        public void ChangeChannel(int channelIndex) { defaultChannelClient.RawRequest("/ChatServer/Implementation/Services/GeneralChannelService/ChangeChannel", new object[] { channelIndex }); }
    }
}
namespace ChatServer.Client.Services
{
    /// <summary>
    /// The one service that sends through the long-polling client rather than the default client.
    /// </summary>
    public class LongPollingChannelService
    {
        ChatServer.Client.Base.RawClients.RawClient defaultChannelClient;
        ChatServer.Client.Base.RawClients.RawClient longPollingChannelClient;

        public LongPollingChannelService(ChatServer.Client.Base.RawClients.RawClient defaultChannelClient, ChatServer.Client.Base.RawClients.RawClient longPollingChannelClient)
        {
            this.defaultChannelClient = defaultChannelClient;
            this.longPollingChannelClient = longPollingChannelClient;
        }

        /// <summary>
        /// Sends an empty argument array and types the result as LongPollingChannelMessage through
        /// RawRequest's type argument.
        /// </summary>
        public void GetMessage(ChatServer.Client.Base.RawClients.CallbackDelegate<ChatServer.Definition.Channel.LongPollingChannelMessage> callback, ChatServer.Client.Base.RawClients.FailoverDelegate failOver) { longPollingChannelClient.RawRequest<ChatServer.Definition.Channel.LongPollingChannelMessage>("/ChatServer/Implementation/Services/LongPollingChannelService/GetMessage", new object[] { }, callback, failOver); }
        public void GetMessage(ChatServer.Client.Base.RawClients.CallbackDelegate<ChatServer.Definition.Channel.LongPollingChannelMessage> callback) { longPollingChannelClient.RawRequest<ChatServer.Definition.Channel.LongPollingChannelMessage>("/ChatServer/Implementation/Services/LongPollingChannelService/GetMessage", new object[] { }, callback); }
        /// <summary>
        /// With no callback, the non-generic RawRequest is used and no message reaches the caller
        /// through this overload.
        /// </summary>
        public void GetMessage() { longPollingChannelClient.RawRequest("/ChatServer/Implementation/Services/LongPollingChannelService/GetMessage", new object[] { }); }
    }
}
namespace ChatServer.Client.Services
{
    /// <summary>
    /// Two echo routes, each taking a string and, when a callback is given, returning a string
    /// through the default channel client.
    /// </summary>
    public class TestService
    {
        ChatServer.Client.Base.RawClients.RawClient defaultChannelClient;
        ChatServer.Client.Base.RawClients.RawClient longPollingChannelClient;

        public TestService(ChatServer.Client.Base.RawClients.RawClient defaultChannelClient, ChatServer.Client.Base.RawClients.RawClient longPollingChannelClient)
        {
            this.defaultChannelClient = defaultChannelClient;
            this.longPollingChannelClient = longPollingChannelClient;
        }

        /// <summary>
        /// The single string is the only element of the argument array, and
        /// RawRequest&lt;string&gt; types the callback's result.
        /// </summary>
        public void NoAuthSessionEcho(string data, ChatServer.Client.Base.RawClients.CallbackDelegate<string> callback, ChatServer.Client.Base.RawClients.FailoverDelegate failOver) { defaultChannelClient.RawRequest<string>("/ChatServer/Implementation/Services/TestService/NoAuthSessionEcho", new object[] { data }, callback, failOver); }
        public void NoAuthSessionEcho(string data, ChatServer.Client.Base.RawClients.CallbackDelegate<string> callback) { defaultChannelClient.RawRequest<string>("/ChatServer/Implementation/Services/TestService/NoAuthSessionEcho", new object[] { data }, callback); }
        public void NoAuthSessionEcho(string data) { defaultChannelClient.RawRequest("/ChatServer/Implementation/Services/TestService/NoAuthSessionEcho", new object[] { data }); }

        /// <summary>
        /// Same shape as NoAuthSessionEcho; only the route string differs.
        /// </summary>
        public void NoAuthSessionEcho2(string data, ChatServer.Client.Base.RawClients.CallbackDelegate<string> callback, ChatServer.Client.Base.RawClients.FailoverDelegate failOver) { defaultChannelClient.RawRequest<string>("/ChatServer/Implementation/Services/TestService/NoAuthSessionEcho2", new object[] { data }, callback, failOver); }
        public void NoAuthSessionEcho2(string data, ChatServer.Client.Base.RawClients.CallbackDelegate<string> callback) { defaultChannelClient.RawRequest<string>("/ChatServer/Implementation/Services/TestService/NoAuthSessionEcho2", new object[] { data }, callback); }
        /// <summary>
        /// Without a callback this overload, like the other callback-less ones, uses the
        /// non-generic RawRequest.
        /// </summary>
        public void NoAuthSessionEcho2(string data) { defaultChannelClient.RawRequest("/ChatServer/Implementation/Services/TestService/NoAuthSessionEcho2", new object[] { data }); }
    }
}
