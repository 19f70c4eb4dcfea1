// Stand-in for BestHTTP (HTTPRequest, HTTPMethods, HTTPRequestStates): a request that System.Net.Http sends in the
// background. It is an IEnumerator that a coroutine yields on: MoveNext is true while the request is in flight, and the
// result (State, Response, Exception, OnProgress) is handed over on the frame loop, in MoveNext. Every address goes
// through StandInServer.Rewrite (the INN_SERVER_URL rule); the request counts as a pending operation until handed over.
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
        private static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        private readonly Uri uri;
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private bool operationOpen;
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
            operationOpen = true;
            PlayerLoop.BeginOperation();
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

        // Called on the frame loop: reports progress, and hands the result over once the request is done.
        public bool MoveNext()
        {
            if (State != HTTPRequestStates.Processing)
                return false;
            bool finished = done;
            int now = Volatile.Read(ref downloaded);
            if (now != reportedDownload && OnProgress != null)
            {
                reportedDownload = now;
                OnProgress(this, now, downloadLength);
            }
            if (!finished)
                return true;
            Response = doneResponse;
            Exception = doneException;
            State = doneState;
            EndOperation();
            return false;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            EndOperation();
        }

        private void EndOperation()
        {
            if (!operationOpen)
                return;
            operationOpen = false;
            PlayerLoop.EndOperation();
        }
    }
}
