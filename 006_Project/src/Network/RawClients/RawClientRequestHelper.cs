/*
 * Wraps a RawClient so game code can send requests by path, optionally bracketed by
 * loading-indicator events. Each RequestWithLoading overload raises NeedLoadingIndicator first. It
 * then wraps the success callback and the failover so ReleaseLoadingIndicator fires before the
 * caller's handler, whichever of the two gets invoked. The Request overloads fill missing content,
 * callback or failover with null and all funnel into the two-type-parameter Request, the only
 * member that touches the RawClient. When a call supplies no failover, only the loading path
 * substitutes the failover given to the constructor.
 */
using System;
using Inn.Network.API.Definitions.Types;

namespace Inn.Client.Network.RawClients
{
    /// <summary>
    /// Pairs a packet object with an Action; both are set only by the constructor because the
    /// setters are private.
    /// </summary>
    internal class RawClientRequestContext
    {
        public Action Action { get; private set; }
        public object Packet { get; private set; }
        public RawClientRequestContext(object packet, Action action)
        {
            Packet = packet;
            Action = action;
        }
    }

    public class RawClientRequestHelper
    {
        private RawClient rawClient;
        /// <summary>
        /// Read only by the loading-path failover wrapper, whenever a call supplies no failover of
        /// its own; the plain Request overloads never read it.
        /// </summary>
        private FailoverDelegate defaultFailover;

        public event Action NeedLoadingIndicator;
        public event Action ReleaseLoadingIndicator;

        public RawClientRequestHelper(RawClient rawClient, FailoverDelegate defaultFailover)
        {
            this.rawClient = rawClient;
            this.defaultFailover = defaultFailover;
        }

        public void ExecuteNeedLoadingIndicatorEvent()
        {
            // An event with no subscribers is null, so the check avoids a NullReferenceException
            // when no loading UI is attached.
            if (NeedLoadingIndicator != null)
                NeedLoadingIndicator();
        }

        public void ExecuteReleaseLoadingIndicatorEvent()
        {
            if (ReleaseLoadingIndicator != null)
                ReleaseLoadingIndicator();
        }

        public void RequestWithLoading(string path)
        {
            ExecuteNeedLoadingIndicatorEvent();
            // With no content, this overload sends a new object as the body, while the
            // CallbackDelegate<outT> overloads send null through Request<object, outT>.
            Request<object>(path, new object(), GenerateReleaseLoadingCallback(null), GenerateReleaseLoadingFailover(null));
        }

        public void RequestWithLoading(string path, CallbackDelegate callback)
        {
            ExecuteNeedLoadingIndicatorEvent();
            Request<object>(path, new object(), GenerateReleaseLoadingCallback(callback), GenerateReleaseLoadingFailover(null));
        }

        public void RequestWithLoading<outT>(string path, CallbackDelegate<outT> callback)
        {
            ExecuteNeedLoadingIndicatorEvent();
            Request(path, GenerateReleaseLoadingCallback(callback), GenerateReleaseLoadingFailover(null));
        }

        public void RequestWithLoading(string path, FailoverDelegate failOver)
        {
            ExecuteNeedLoadingIndicatorEvent();
            Request<object>(path, new object(), GenerateReleaseLoadingCallback(null), GenerateReleaseLoadingFailover(failOver));
        }

        public void RequestWithLoading<outT>(string path, CallbackDelegate<outT> callback, FailoverDelegate failOver)
        {
            ExecuteNeedLoadingIndicatorEvent();
            Request(path, GenerateReleaseLoadingCallback(callback), GenerateReleaseLoadingFailover(failOver));
        }

        public void RequestWithLoading<inT, outT>(string path, inT requestContent, CallbackDelegate<outT> callback)
        {
            ExecuteNeedLoadingIndicatorEvent();
            Request(path, requestContent, GenerateReleaseLoadingCallback(callback), GenerateReleaseLoadingFailover(null));
        }

        public void RequestWithLoading<inT>(string path, inT requestContent, CallbackDelegate callback)
        {
            ExecuteNeedLoadingIndicatorEvent();
            Request(path, requestContent, GenerateReleaseLoadingCallback(callback), GenerateReleaseLoadingFailover(null));
        }

        public void RequestWithLoading<inT>(string path, inT requestContent, FailoverDelegate failOver)
        {
            ExecuteNeedLoadingIndicatorEvent();
            Request(path, requestContent, GenerateReleaseLoadingCallback(null), GenerateReleaseLoadingFailover(failOver));
        }

        public void RequestWithLoading<inT, outT>(string path, inT requestContent, CallbackDelegate<outT> callback, FailoverDelegate failOver)
        {
            ExecuteNeedLoadingIndicatorEvent();
            Request(path, requestContent, GenerateReleaseLoadingCallback(callback), GenerateReleaseLoadingFailover(failOver));
        }

        public void RequestWithLoading<inT>(string path, inT requestContent, CallbackDelegate callback, FailoverDelegate failOver)
        {
            ExecuteNeedLoadingIndicatorEvent();
            Request(path, requestContent, GenerateReleaseLoadingCallback(callback), GenerateReleaseLoadingFailover(failOver));
        }

        /// <summary>
        /// Release is raised before the caller's callback, so the indicator comes down even if that
        /// callback throws; a null callback still releases.
        /// </summary>
        private CallbackDelegate GenerateReleaseLoadingCallback(CallbackDelegate callback)
        {
            return () =>
            {
                ExecuteReleaseLoadingIndicatorEvent();
                if (callback != null)
                    callback();
            };
        }

        /// <summary>
        /// Generic twin of the wrapper above, forwarding the typed result ret unchanged after
        /// releasing the indicator.
        /// </summary>
        private CallbackDelegate<T> GenerateReleaseLoadingCallback<T>(CallbackDelegate<T> callback)
        {
            return (T ret) =>
            {
                ExecuteReleaseLoadingIndicatorEvent();
                if (callback != null)
                    callback(ret);
            };
        }
        /// <summary>
        /// The wrapper returns the chosen handler's result, so whatever the caller's failover, or
        /// failing that defaultFailover, decides about the failure is returned to whoever invokes
        /// it.
        /// </summary>
        private FailoverDelegate GenerateReleaseLoadingFailover(FailoverDelegate failover)
        {
            return (ServerFailureType failureType) =>
            {
                ExecuteReleaseLoadingIndicatorEvent();
                if (failover != null)
                {
                    return failover(failureType);
                }
                else
                {
                    return defaultFailover(failureType);
                }
            };
        }



        public void Request(string path)
        {
            // Requests sent without loading pass null for content, callback and failover alike;
            // nothing on this path replaces a null failover with the default.
            Request<object, object>(path, null, null, null);
        }
        public void Request(string path, FailoverDelegate failOver)
        {
            Request<object, object>(path, null, null, failOver);
        }
        public void Request<inT>(string path, inT requestContent)
        {
            Request<inT, object>(path, requestContent, null, null);
        }
        public void Request<inT>(string path, inT requestContent, CallbackDelegate callbackDelegate)
        {
            Request<inT>(path, requestContent, callbackDelegate, null);
        }
        public void Request<inT>(string path, inT requestContent, FailoverDelegate failOver)
        {
            Request<inT, object>(path, requestContent, null, failOver);
        }
        public void Request<inT>(string path, inT requestContent, CallbackDelegate callbackDelegate, FailoverDelegate failOver)
        {
            // Adapts a parameterless callback to CallbackDelegate<object> by discarding the result
            // r, so callers that only need completion still use the typed pipeline.
            Request<inT, object>(path, requestContent,
                (r) =>
                {
                    if (callbackDelegate != null)
                        callbackDelegate();
                }, failOver);
        }
        public void Request<outT>(string path, CallbackDelegate<outT> callback)
        {
            Request<object, outT>(path, null, callback, null);
        }
        public void Request<outT>(string path, CallbackDelegate<outT> callback, FailoverDelegate failOver)
        {
            Request<object, outT>(path, null, callback, failOver);
        }
        public void Request<inT, outT>(string path, inT requestContent, CallbackDelegate<outT> callback)
        {
            Request(path, requestContent, callback, null);
        }
        public void Request<inT, outT>(string path, inT requestContent, CallbackDelegate<outT> callback, FailoverDelegate failOver)
        {
            // Single exit point to the RawClient: every overload above, loading or not, ends here
            // with path, content, callback and failover already resolved.
            rawClient.Request(path, requestContent, callback, failOver);
        }
    }
}
