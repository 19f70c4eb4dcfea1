using System;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Types;

namespace Inn.Client.Network.RawClients
{
    /// <summary>
    /// What RawClient does after a failover handler has seen a refused request.
    /// </summary>
    public enum FailoverActions
    {
        NONE,
        Retry,
        RunDefaultFailover,

        #region other names the handlers use
        // the handler has dealt with it: nothing more is done
        NoOperation = NONE,
        Nothing = NONE,
        Ignore = NONE,
        Handled = NONE,
        Called = NONE,
        Terminate = NONE,
        Reject = NONE,
        FO_RESCUE = NONE,
        FO_DISMISS = NONE,
        // the handler leaves it to the default failover
        Unhandled = RunDefaultFailover,
        NotHandled = RunDefaultFailover,
        DefaultProcess = RunDefaultFailover,
        Process = RunDefaultFailover,
        Undecideable = RunDefaultFailover,
        ExitTheSystem = RunDefaultFailover,
        #endregion
    }

    public delegate void CallbackDelegate();
    public delegate void CallbackDelegate<T>(T result);
    public delegate FailoverActions FailoverDelegate(ServerFailureType failureType);
    public delegate void HttpResponseDelegate(int packetIndex, int status, string content, Dictionary<string, string> header);
    public delegate void RawClientFailDelegate(Exception e);
}
