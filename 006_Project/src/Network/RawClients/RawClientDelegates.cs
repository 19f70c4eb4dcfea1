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
    }

    public delegate void CallbackDelegate();
    public delegate void CallbackDelegate<T>(T result);
    public delegate FailoverActions FailoverDelegate(ServerFailureType failureType);
    public delegate void HttpResponseDelegate(int packetIndex, int status, string content, Dictionary<string, string> header);
    public delegate void RawClientFailDelegate(Exception e);
}
