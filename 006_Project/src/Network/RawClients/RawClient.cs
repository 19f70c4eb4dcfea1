/*
 * Sends typed requests to one server URL strictly one at a time. Request wraps each payload and
 * the version info in a packet and queues a closure; TryNextRequest starts a closure only while
 * currentRequest is null. The closure copies the headers, adds the packet index, serializes the
 * packet, JWT-encodes it when ApiKey is non-empty and sends it. A 200 response is decoded,
 * PacketIndex advances and the queue moves on before Success and the caller's callback fire. Other
 * statuses go to OnFailOver, which classifies the failure and lets a failover delegate pick retry,
 * drop or the default handler.
 */
using System;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Network;
using Inn.Network.API.Definitions.Network.Datas;
using gartaVel.Engine.Serialize;
using Inn.Network.API.Definitions.Network.Packets;
using Inn.Network.API.Definitions.Network.RawClients;
using System.Threading;
using gartaVel.Engine.Log;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Types;
using JWT;

namespace Inn.Client.Network.RawClients
{
    public class RawClient
    {
        /// <summary>
        /// Datas
        /// </summary>
        private Dictionary<string, string> headerDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Requests wait here in arrival order; only TryNextRequest dequeues, and only while
        /// nothing is in flight.
        /// </summary>
        private Queue<RawClientRequestContext> requestQueue = new Queue<RawClientRequestContext>();
        public event HttpResponseDelegate Success;
        public event RawClientFailDelegate RawClientProcessFailed;
        VersionInfo version;
        private IWebClient client;
        private string serverUrl;
        /// <summary>
        /// Non-null while a request is in flight; the send closure reads its Packet and Retry
        /// reruns its Action, so it stays set until that request succeeds or is dropped.
        /// </summary>
        private RawClientRequestContext currentRequest;
        private FailoverDelegate defaultFailover;
        public RawClientRequestHelper RequestHelper { get; private set; }
        /// <summary>
        /// Sent as the packetindex header; advances only after a 200 response has been decoded and
        /// deserialized, so retries and failed requests reuse the same number.
        /// </summary>
        public int PacketIndex { get; private set; }
        /// <summary>
        /// Empty means plain JSON both ways; any other value JWT-encodes requests and decodes
        /// responses with it; null makes Request return without queueing or calling back.
        /// </summary>
        public string ApiKey { get; set; }

        /// <summary>
        /// Starts at packet index zero with an empty ApiKey, and hands the same default failover to
        /// RequestHelper.
        /// </summary>
        public RawClient(string serverUrl, VersionInfo version, IWebClient client, FailoverDelegate defaultFailover)
        {
            this.version = version;
            this.serverUrl = serverUrl;
            this.defaultFailover = defaultFailover;
            this.client = client;
            ApiKey = string.Empty;
            InitPacketIndex();
            RequestHelper = new RawClientRequestHelper(this, defaultFailover);
        }

        /// <summary>
        /// Overwrites any existing value for the key; the table is copied at send time, so a change
        /// reaches queued requests but not one already sent.
        /// </summary>
        public void SetHeader(string key, string value)
        {
            headerDictionary[key] = value;
        }

        public void InitPacketIndex()
        {
            PacketIndex = 0;
        }

        /// <summary>
        /// Returns at once; the callback runs later with the response's ReturnValue, after the next
        /// queued request has already been started.
        /// </summary>
        public void Request<inT, outT>(string path, inT requestContent, CallbackDelegate<outT> callback, FailoverDelegate failOver)
        {
            if (ApiKey == null) return;

            lock (this)
            {
                try
                {
                    RequestPacket<inT> requestPacket = new RequestPacket<inT>()
                    {
                        Content = requestContent,
                        Version = version
                    };

                    // TryNextRequest sets currentRequest before running this closure, so
                    // currentRequest.Packet below is this request's own packet.
                    requestQueue.Enqueue(new RawClientRequestContext(requestPacket, () =>
                    {
                        try
                        {
                            // A copy, so the per-send packetindex never lands in the shared header
                            // table.
                            Dictionary<string, string> psendHeaderDictionary = new Dictionary<string, string>(headerDictionary);
                            var packetIndex = PacketIndex;
                            psendHeaderDictionary["packetindex"] = packetIndex.ToString();
                            var requestString = String.Empty;

                            requestString = gartaVel.Engine.Serialize.JsonSerializer.Serialize(currentRequest.Packet);

                            if (ApiKey != string.Empty)
                                requestString = JWT.JsonWebToken.Encode(requestString, ApiKey);

                            client.Request(serverUrl + path, requestString, psendHeaderDictionary, (int status, string responseContent, Dictionary<string, string> responseHeader) =>
                            {
                                try
                                {
                                    /*문제 없이 잘 왔다*/
                                    if (status == 200)
                                    {
                                        if (ApiKey != string.Empty)
                                            responseContent = JWT.JsonWebToken.Decode(responseContent, ApiKey, true);

                                        var responsePacket = gartaVel.Engine.Serialize.JsonSerializer.Deserialize<ResponsePacket<outT>>(responseContent);

                                        // Advancing and starting the next request before raising
                                        // events means an exception in Success or the callback
                                        // cannot stall the queue.
                                        PacketIndex++;
                                        currentRequest = null;
                                        TryNextRequest();

                                        if (Success != null)
                                            Success(packetIndex, status, responseContent, responseHeader);

                                        if (callback != null)
                                            callback(responsePacket.ReturnValue);
                                    }
                                    else
                                    {
                                        OnFailOver(failOver, status, responseContent, responseHeader, false);
                                    }
                                }
                                catch (Exception e)
                                {
                                    if (status == 200)
                                    {
                                        OnClientProcessFailed(e);
                                        // Example: with packetIndex 5, a decode or deserialize
                                        // error leaves PacketIndex at 5, so this request is
                                        // cleared and the next one is sent reusing 5; an error in
                                        // Success or the callback leaves it at 6, the queue has
                                        // already moved on, and nothing is cleared.
                                        if (PacketIndex == packetIndex)
                                        {
                                            currentRequest = null;
                                            TryNextRequest();
                                        }
                                    }
                                    else
                                    {
                                        // A non-200 response whose handling threw is routed to
                                        // failover with the exception text as content.
                                        OnFailOver(failOver, status, e.ToString(), responseHeader, false);
                                    }
                                }
                            });
                        }
                        catch (Exception e)
                        {
                            // Building or sending failed before any response; report it and move
                            // to the next request so the queue keeps going.
                            OnClientProcessFailed(e);
                            currentRequest = null;
                            TryNextRequest();
                        }
                    }));
                }
                catch (Exception e)
                {
                    // Reached only if building the packet or its context throws; TryNextRequest
                    // below still runs.
                    OnClientProcessFailed(e);
                }

                // Starts this request now if none is in flight; otherwise it waits for the current
                // one to finish.
                TryNextRequest();
            }
        }

        private void OnClientProcessFailed(Exception e)
        {
            if (RawClientProcessFailed != null)
            {
                RawClientProcessFailed(e);
            }
        }

        private void OnFailOver(FailoverDelegate failOver, int status, string content, Dictionary<string, string> header, bool runDefaultFailover)
        {
            // An unparseable failuretype value leaves Default; status 408 maps to ClientTimeout
            // only when that header is absent.
            ServerFailureType type = ServerFailureType.Default;

            String values;

            if (header.TryGetValue("failuretype", out values))
            {
                try
                {
                    Object o = Enum.Parse(typeof(ServerFailureType), values);
                    if (o != null)
                    {
                        type = (ServerFailureType)o;
                    }
                }
                catch (ArgumentException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            else
            {
                if (status == 408)
                    type = ServerFailureType.ClientTimeout;
            }

            string resultLogID = string.Empty;
            // Left null when absent, and the log line then shows nothing after [LogID].
            header.TryGetValue("failureid", out resultLogID);

            LoggerLT.Warning("[ErrorFailureType] " + type.ToString() + " [LogID] " + resultLogID);

            // The caller's delegate decides unless it is null or the default was explicitly
            // requested.
            if (failOver == null || runDefaultFailover)
            {
                failOver = defaultFailover;
            }

            var doAction = failOver(type);

            switch (doAction)
            {
                case FailoverActions.Retry:
                    // Blocks the thread that delivered the response for one second, then resends
                    // the same packet with the unchanged packet index and freshly copied headers.
                    Thread.Sleep(1000);
                    currentRequest.Action();
                    break;
                case FailoverActions.NONE:
                    // Drops the request for good; its callback is never called.
                    currentRequest = null;
                    TryNextRequest();
                    break;
                case FailoverActions.RunDefaultFailover:
                    // Recurses with runDefaultFailover true, so defaultFailover decides the action
                    // for the same failure.
                    OnFailOver(failOver, status, content, header, true);
                    break;
            }
        }

        private void TryNextRequest()
        {
            // Monitor locks are reentrant on one thread, so calls from inside Request, which
            // already holds this lock, go through; the Action, and with it the send, runs while
            // the lock is held.
            lock (this)
            {
                if (currentRequest == null && requestQueue.Count > 0)
                {
                    currentRequest = requestQueue.Dequeue();
                    currentRequest.Action();
                }
            }
        }
    }
}
