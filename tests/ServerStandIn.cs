using System;
using System.Net;
using System.Net.Sockets;
using Inn.Client.Network;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

namespace Program.Tests
{
    /// <summary>
    /// The game-server stand-in run in-process on a free port, with the game's requests sent to it
    /// (INN_SERVER_URL), and a RawClient over the game's own WebClient.
    /// </summary>
    public sealed class ServerStandIn : IDisposable
    {
        public readonly GameServer.Server Server;
        public readonly RawClient RawClient;
        public readonly NetworkAPI Network;
        public ServerFailureType? LastFailure;

        public ServerStandIn()
        {
            // Port 0 lets the OS choose a free loopback port. The listener is stopped so the
            // server can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Server = new GameServer.Server(port);
            // Repeatable draws: a new user's first summon brings the Knight, the first of the hero gacha's pool.
            Server.BattleAndShopSeed = 1;
            Server.Start();
            // The game's requests find this server through INN_SERVER_URL. Dispose clears it so
            // later code does not reach a stopped server.
            Environment.SetEnvironmentVariable("INN_SERVER_URL", Server.BaseUrl);

            var webClient = new GameObject("NetworkAPIChannel").AddComponent<WebClient>();
            webClient.ServerUrl = string.Empty;
            var version = new VersionInfo { MajorVersion = 1, ProtocolCRC = 2441364974 };
            RawClient = new RawClient("https://stage-api.gameserver.example", version, webClient, failure =>
            {
                // Refusals land in LastFailure, which every wait in ServerCalls checks.
                LastFailure = failure;
                return FailoverActions.NONE;
            });
            Network = new NetworkAPI(RawClient);
        }

        /// <summary>Runs frames until done() holds (at most about a minute of game time).</summary>
        public void RunUntil(Func<bool> done)
        {
            // At most 2000 frames, each followed by a 1 ms sleep. done() is checked before each
            // frame, so a condition that already holds runs no frame.
            for (int frame = 0; frame < 2000 && !done(); ++frame)
            {
                PlayerLoop.RunFrame();
                System.Threading.Thread.Sleep(1);
            }
            if (!done())
                throw new TimeoutException("the game did not get there");
        }

        public void Dispose()
        {
            // Cleared before the server goes, so nothing new is sent to it.
            Environment.SetEnvironmentVariable("INN_SERVER_URL", null);
            Server.Dispose();
        }
    }
}
