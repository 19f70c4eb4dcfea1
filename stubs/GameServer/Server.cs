// Stand-in for the game's servers: reads what RawClient sends (the packet as JSON, JWT-encoded with the account's
// API key once it has one) and answers with a ResponsePacket whose value a handler computes from the request and the
// state kept in memory. A refusal is a 400 with the failuretype header that RawClient reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using gartaVel.Engine.Serialize;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Network.RawClients;
using Inn.Network.API.Definitions.Types;
using LitJson;

namespace GameServer
{
    /// <summary>A request the server refuses, with the failure type RawClient reads.</summary>
    public class Refusal : Exception
    {
        public ServerFailureType FailureType { get; private set; }

        public Refusal(ServerFailureType failureType, string message = null) : base(message ?? failureType.ToString())
        {
            FailureType = failureType;
        }
    }

    /// <summary>One request as a handler sees it.</summary>
    public class Request
    {
        public string Path;
        public JsonData Content;
        public VersionInfo Version;
        public ServerAccount Account;
        public Dictionary<string, string> Headers;

        public T Read<T>()
        {
            return Content == null ? default(T) : JsonSerializer.ParseJsonData<T>(Content);
        }

        public ServerAccount RequireAccount()
        {
            if (Account == null)
                throw new Refusal(ServerFailureType.NonexistentAccount);
            return Account;
        }
    }

    public partial class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Func<Request, object>> handlers = new Dictionary<string, Func<Request, object>>();
        private readonly object stateLock = new object();

        public string BaseUrl { get; private set; }

        public Server(int port)
        {
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseUrl);
            RegisterStartHandlers();
            RegisterAccountHandlers();
            RegisterFriendHandlers();
            RegisterAttendHandlers();
            RegisterTitleAndLobbyHandlers();
            RegisterMailAndQuestHandlers();
            RegisterHeroAndItemHandlers();
            RegisterInnHandlers();
            RegisterBattleAndShopHandlers();
        }

        // Each area's handlers, in its own file.
        partial void RegisterTitleAndLobbyHandlers();
        partial void RegisterMailAndQuestHandlers();
        partial void RegisterHeroAndItemHandlers();
        partial void RegisterInnHandlers();
        partial void RegisterBattleAndShopHandlers();

        public void Start()
        {
            listener.Start();
            Task.Run(Listen);
        }

        public void Dispose()
        {
            if (listener.IsListening)
                listener.Stop();
            listener.Close();
        }

        private async Task Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            try
            {
                if (context.Request.HttpMethod == "GET")
                {
                    string text = lock_(() => Get(path));
                    if (text == null)
                        Reply(context, 404, "not found: " + path, null);
                    else
                        Reply(context, 200, text, null);
                    return;
                }

                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();

                if (path.StartsWith("/ChatServer/"))
                {
                    HandleChat(context, path, body);
                    return;
                }
                HandleGame(context, path, body);
            }
            catch (Exception e)
            {
                Console.WriteLine("[GameServer] " + path + " failed: " + e);
                Reply(context, 500, e.Message, null);
            }
        }

        private void HandleGame(HttpListenerContext context, string path, string body)
        {
            var headers = new Dictionary<string, string>();
            foreach (string key in context.Request.Headers.AllKeys)
                headers[key.ToLowerInvariant()] = context.Request.Headers[key];

            var responseHeaders = new Dictionary<string, string>();
            responseHeaders["server_time"] = UTCDateTime.Now.ToString();
            string packetIndex;
            if (headers.TryGetValue("packetindex", out packetIndex))
                responseHeaders["packetindex"] = packetIndex;

            string apiKey = null;
            try
            {
                var request = new Request { Path = path, Headers = headers };
                string json = body;
                lock (stateLock)
                {
                    if (!body.TrimStart().StartsWith("{"))
                    {
                        string accountID;
                        headers.TryGetValue("accountid", out accountID);
                        request.Account = FindAccountByKey(accountID, body);
                        if (request.Account == null)
                            throw new Refusal(ServerFailureType.LoginFailureInvalidApikey);
                        apiKey = request.Account.ApiKey;
                        json = JWT.JsonWebToken.Decode(body, apiKey, true);
                    }
                }

                JsonData packet = JsonSerializer.Deserialize(json);
                request.Content = packet["Content"];
                request.Version = packet["Version"] == null ? null : JsonSerializer.ParseJsonData<VersionInfo>(packet["Version"]);

                if (MaintenanceEndTime > UTCDateTime.Now && !maintenancePaths.Contains(path))
                    throw new Refusal(ServerFailureType.ServerIsMaintenance);

                Func<Request, object> handler;
                if (!handlers.TryGetValue(path, out handler))
                {
                    Console.WriteLine("[GameServer] no handler for " + path);
                    responseHeaders["failureid"] = "no handler for " + path;
                    throw new Refusal(ServerFailureType.ServerStatus_NotProcessible);
                }

                object value;
                lock (stateLock)
                    value = handler(request);

                string response = JsonSerializer.Serialize(new ResponsePacket<object> { ReturnValue = value });
                if (apiKey != null)
                    response = JWT.JsonWebToken.Encode(response, apiKey);
                Reply(context, 200, response, responseHeaders);
            }
            catch (Refusal refusal)
            {
                responseHeaders["failuretype"] = refusal.FailureType.ToString();
                Reply(context, 400, refusal.Message, responseHeaders);
            }
        }

        private T lock_<T>(Func<T> action)
        {
            lock (stateLock)
                return action();
        }

        private static void Reply(HttpListenerContext context, int status, string text, Dictionary<string, string> headers)
        {
            string failure;
            Console.WriteLine("[GameServer] " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + status
                + (headers != null && headers.TryGetValue("failuretype", out failure) ? " " + failure : ""));
            try
            {
                context.Response.StatusCode = status;
                if (headers != null)
                    foreach (var header in headers)
                        context.Response.Headers[header.Key] = header.Value;
                byte[] data = Encoding.UTF8.GetBytes(text ?? "");
                context.Response.ContentType = "application/json; charset=UTF-8";
                context.Response.ContentLength64 = data.Length;
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.OutputStream.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("[GameServer] reply failed: " + e.Message);
            }
        }
    }
}
