// Stand-in for the chat server (the paths of 004_CS's ChatAPI): users signed in with their game account, messages
// kept in memory per channel, and the long-polling channel that hands each user the messages new to him.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using ChatServer.Client.Base.RawClients;
using ChatServer.Definition.Channel;
using ChatServer.Definition.Packet;
using gartaVel.Engine.Serialize;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.Types;
using LitJson;

namespace GameServer
{
    public partial class Server
    {
        private class ChatUser
        {
            public UserData Data;
            public int ReadCount;
        }

        private const int ChatChannelCapacity = 100;

        /// <summary>How long GetMessage waits for a new message before it answers with none.</summary>
        public TimeSpan ChatPollTimeout = TimeSpan.FromSeconds(5);

        private readonly Dictionary<string, ChatUser> chatUsers = new Dictionary<string, ChatUser>();
        private readonly Dictionary<int, List<ReceiveMessagePacket>> chatChannels = new Dictionary<int, List<ReceiveMessagePacket>>();

        private void HandleChat(HttpListenerContext context, string path, string body)
        {
            string service = path.Substring(path.LastIndexOf("/Services/", StringComparison.Ordinal) + "/Services/".Length);
            JsonData args = JsonSerializer.Deserialize(body);
            string token = context.Request.Headers["token"];
            var response = new ResponsePacket<object>();

            if (service == "TestService/NoAuthSessionEcho" || service == "TestService/NoAuthSessionEcho2")
            {
                response.Result = JsonSerializer.ParseJsonData<string>(args[0]);
            }
            else if (service == "AuthService/Login")
            {
                lock (stateLock)
                    response.UserData = ChatLogin(args, response);
            }
            else
            {
                ChatUser user;
                lock (stateLock)
                    chatUsers.TryGetValue(token ?? "", out user);
                if (user == null)
                {
                    Reply(context, 401, "not signed in", null);
                    return;
                }
                if (service == "GeneralChannelService/SendMessage")
                {
                    var message = JsonSerializer.ParseJsonData<SendMessagePacket>(args[0]);
                    lock (stateLock)
                        Channel(user.Data.GeneralChannelIndex).Add(new ReceiveMessagePacket
                        {
                            GameUserID = user.Data.GameUserID,
                            PublicUserCode = user.Data.PublicUserCode,
                            SenderName = message.SenderName ?? user.Data.DisplayName,
                            WriteTime = UTCDateTime.Now,
                            MessageType = message.MessageType,
                            MessageParameters = message.MessageParameters ?? new Dictionary<string, string>(),
                        });
                }
                else if (service == "GeneralChannelService/ChangeChannel")
                {
                    int channelIndex = JsonSerializer.ParseJsonData<int>(args[0]);
                    lock (stateLock)
                    {
                        int members = chatUsers.Values.Count(u => u.Data.GeneralChannelIndex == channelIndex && u != user);
                        if (members >= ChatChannelCapacity)
                        {
                            response.Result = false;
                            response.HaltReason = "ChannelIsFull";
                        }
                        else
                        {
                            user.Data.GeneralChannelIndex = channelIndex;
                            user.ReadCount = Channel(channelIndex).Count;
                            response.Result = true;
                        }
                    }
                }
                else if (service == "LongPollingChannelService/GetMessage")
                {
                    response.Result = WaitForMessages(user);
                }
                else
                {
                    Console.WriteLine("[GameServer] no chat handler for " + path);
                    Reply(context, 404, "no handler for " + path, null);
                    return;
                }
            }
            Reply(context, 200, JsonSerializer.Serialize(response), null);
        }

        // Signs a game account in to chat; its channel is the first of its language's (language * 200 + 1).
        private UserData ChatLogin(JsonData args, ResponsePacket<object> response)
        {
            string accessToken = JsonSerializer.ParseJsonData<string>(args[1]);
            string gameUserID = JsonSerializer.ParseJsonData<string>(args[2]);
            string userName = JsonSerializer.ParseJsonData<string>(args[3]);
            var language = JsonSerializer.ParseJsonData<LanguageType>(args[4]);

            ServerAccount account = Accounts.Values.FirstOrDefault(a => a.AccessToken == accessToken && a.Info.userId.ToString() == gameUserID);
            if (account == null)
            {
                response.HaltReason = "InvalidAccessToken";
                return null;
            }
            var data = new UserData
            {
                GameUserID = gameUserID,
                UserID = account.AccountID,
                DisplayName = userName,
                PublicUserCode = "U" + gameUserID,
                Token = Guid.NewGuid().ToString("N"),
                GeneralChannelIndex = (int)language * 200 + 1,
            };
            foreach (var old in chatUsers.Where(u => u.Value.Data.GameUserID == gameUserID).ToList())
                chatUsers.Remove(old.Key);
            chatUsers[data.Token] = new ChatUser { Data = data, ReadCount = Channel(data.GeneralChannelIndex).Count };
            return data;
        }

        private LongPollingChannelMessage WaitForMessages(ChatUser user)
        {
            DateTime until = DateTime.UtcNow + ChatPollTimeout;
            while (true)
            {
                lock (stateLock)
                {
                    List<ReceiveMessagePacket> channel = Channel(user.Data.GeneralChannelIndex);
                    if (channel.Count > user.ReadCount || DateTime.UtcNow >= until)
                    {
                        var messages = channel.Skip(user.ReadCount).ToArray();
                        user.ReadCount = channel.Count;
                        return new LongPollingChannelMessage { GeneralChannelMessages = messages };
                    }
                }
                Thread.Sleep(50);
            }
        }

        private List<ReceiveMessagePacket> Channel(int index)
        {
            List<ReceiveMessagePacket> channel;
            if (!chatChannels.TryGetValue(index, out channel))
                chatChannels[index] = channel = new List<ReceiveMessagePacket>();
            return channel;
        }
    }
}
