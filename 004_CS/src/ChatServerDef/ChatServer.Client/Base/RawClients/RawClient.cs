/*
 * Every overload ends in the generic RawRequest, which sets the JSON content type, the channel
 * index and, when one is held, the user's token as headers, serializes the arguments and sends
 * them on the channel. A non-200 status goes to a failover handler instead of the callback; a 200
 * answer is read as a ResponsePacket whose user data, if present, replaces the shared holder's, so
 * later requests carry the new token.
 */
using System.Collections.Generic;
using gartaVel.Engine.Serialize.SerializerWrapper;
using Inn.Network.API.Definitions.Network;

namespace ChatServer.Client.Base.RawClients
{
    /// <summary>
    /// Sends a chat service call (its arguments as a JSON array) on one channel and hands back the result.
    /// </summary>
    public class RawClient
    {
        private readonly IWebClient channel;
        private readonly ISerializerWrapper serializer;
        private readonly UserDataHolder userDataHolder;
        private readonly int channelIndex;
        private readonly FailoverDelegate defaultFailover;
        /// <summary>
        /// Set when a failover returns Quit and never cleared here, so every later request is
        /// dropped.
        /// </summary>
        private bool quit;

        public RawClient(IWebClient channel, ISerializerWrapper serializer, UserDataHolder userDataHolder, int channelIndex, FailoverDelegate defaultFailover)
        {
            this.channel = channel;
            this.serializer = serializer;
            this.userDataHolder = userDataHolder;
            this.channelIndex = channelIndex;
            this.defaultFailover = defaultFailover;
        }

        public void RawRequest(string path, object[] args)
        {
            RawRequest(path, args, null, null);
        }

        public void RawRequest(string path, object[] args, CallbackDelegate callback)
        {
            RawRequest(path, args, callback, null);
        }

        public void RawRequest(string path, object[] args, CallbackDelegate callback, FailoverDelegate failOver)
        {
            // T is object here and only the halt reason is passed on; the result is discarded.
            RawRequest<object>(path, args, (result, haltReason) =>
            {
                if (callback != null)
                    callback(haltReason);
            }, failOver);
        }

        public void RawRequest<T>(string path, object[] args, CallbackDelegate<T> callback)
        {
            RawRequest(path, args, callback, null);
        }

        public void RawRequest<T>(string path, object[] args, CallbackDelegate<T> callback, FailoverDelegate failOver)
        {
            // A dropped request sends nothing and never calls its callback.
            if (quit)
                return;

            var header = new Dictionary<string, string>();
            header["Content-Type"] = "application/json; charset=UTF-8";
            header["channel"] = channelIndex.ToString();
            if (string.IsNullOrEmpty(userDataHolder.UserData.Token) == false)
                header["token"] = userDataHolder.UserData.Token;

            channel.Request(path, serializer.Serialize(args), header, (statusCode, responseContent, responseHeader) =>
            {
                if (statusCode != 200)
                {
                    // A per-call handler takes precedence over the default one; either way the
                    // callback is not called.
                    if ((failOver ?? defaultFailover)(statusCode, responseContent) == FailoverActions.Quit)
                        quit = true;
                    return;
                }

                var response = serializer.Deserialize<ResponsePacket<T>>(responseContent);
                // Without user data in the answer the holder keeps its current one, token
                // included.
                if (response.UserData != null)
                    userDataHolder.UserData = response.UserData;

                if (callback != null)
                    callback(response.Result, response.HaltReason);
            });
        }
    }
}
