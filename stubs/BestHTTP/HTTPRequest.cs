// Stand-in for BestHTTP (HTTPRequest, HTTPMethods, HTTPRequestStates): a request that System.Net.Http sends in the
// background. As in BestHTTP, the result (State, Response, Exception) and OnProgress are handed over on the frame
// loop by HTTPUpdateDelegator; the request is an IEnumerator that a coroutine yields on, MoveNext true while in flight.
// Every address goes through StandInServer.Rewrite (the INN_SERVER_URL rule). The request is a pending operation from
// Send until the frame after its hand-over, so that the coroutine waiting on it has resumed when nothing is pending; a
// request the server holds longer than two seconds (a long poll, as the chat's) stops counting as pending then.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Post
    }

    public enum HTTPRequestStates
    {
        Initial,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }

    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);

    public class HTTPRequest : IEnumerator, IDisposable
    {
        private static readonly TimeSpan LongPoll = TimeSpan.FromSeconds(2);
        private static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        private readonly Uri uri;
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private bool handedOver;
        private bool released;
        private readonly System.Diagnostics.Stopwatch sent = new System.Diagnostics.Stopwatch();
        private int downloaded;
        private int downloadLength;
        private int reportedDownload;
        // Written by the background task, handed over in MoveNext.
        private volatile bool done;
        private HTTPRequestStates doneState;
        private HTTPResponse doneResponse;
        private Exception doneException;

        public HTTPRequest(Uri uri) : this(uri, HTTPMethods.Get, true, false)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, bool isKeepAlive, bool disableCache)
        {
            this.uri = uri;
            MethodType = methodType;
            IsKeepAlive = isKeepAlive;
            DisableCache = disableCache;
        }

        public HTTPMethods MethodType { get; set; }
        public bool IsKeepAlive { get; set; }
        // There is no response cache here, so every request goes to the server anyway.
        public bool DisableCache { get; set; }
        public byte[] RawData { get; set; }
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
        public OnDownloadProgressDelegate OnProgress;

        public HTTPRequestStates State { get; private set; }
        public HTTPResponse Response { get; private set; }
        public Exception Exception { get; private set; }

        public void AddHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Processing;
            PlayerLoop.BeginOperation();
            sent.Start();
            HTTPUpdateDelegator.Add(this);
            var message = new HttpRequestMessage(MethodType == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, StandInServer.Rewrite(uri));
            if (RawData != null)
                message.Content = new ByteArrayContent(RawData);
            foreach (KeyValuePair<string, string> header in headers)
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            message.Headers.ConnectionClose = !IsKeepAlive;
            Task.Run(() => Run(message, Timeout));
            return this;
        }

        private async Task Run(HttpRequestMessage message, TimeSpan timeout)
        {
            using (message)
            using (var cancel = new CancellationTokenSource(timeout))
            {
                try
                {
                    using (HttpResponseMessage answer = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                    {
                        var response = new HTTPResponse { StatusCode = (int)answer.StatusCode, Headers = new Dictionary<string, List<string>>() };
                        foreach (var header in answer.Headers)
                            response.Headers[header.Key.ToLowerInvariant()] = new List<string>(header.Value);
                        foreach (var header in answer.Content.Headers)
                            response.Headers[header.Key.ToLowerInvariant()] = new List<string>(header.Value);
                        downloadLength = (int)(answer.Content.Headers.ContentLength ?? -1);
                        var body = new MemoryStream();
                        using (Stream stream = await answer.Content.ReadAsStreamAsync(cancel.Token))
                        {
                            var buffer = new byte[16384];
                            int read;
                            while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0)
                            {
                                body.Write(buffer, 0, read);
                                Volatile.Write(ref downloaded, (int)body.Length);
                            }
                        }
                        response.Data = body.ToArray();
                        doneResponse = response;
                        doneState = HTTPRequestStates.Finished;
                    }
                }
                catch (OperationCanceledException e)
                {
                    doneException = e;
                    doneState = HTTPRequestStates.TimedOut;
                }
                catch (Exception e)
                {
                    doneException = e;
                    doneState = HTTPRequestStates.Error;
                }
            }
            done = true;
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return State == HTTPRequestStates.Processing;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        // Nothing to release: the body is read into a byte array.
        public void Dispose()
        {
        }

        // Called each frame by HTTPUpdateDelegator: reports progress, hands the result over once the request is done,
        // and ends the operation a frame later. Returns true when the request is through.
        internal bool Update()
        {
            if (handedOver || !released && sent.Elapsed > LongPoll)
            {
                if (!released)
                    PlayerLoop.EndOperation();
                released = true;
                if (handedOver)
                    return true;
            }
            bool finished = done;
            int now = Volatile.Read(ref downloaded);
            if (now != reportedDownload && OnProgress != null)
            {
                reportedDownload = now;
                OnProgress(this, now, downloadLength);
            }
            if (finished)
            {
                Response = doneResponse;
                Exception = doneException;
                State = doneState;
                handedOver = true;
            }
            return false;
        }
    }
}
