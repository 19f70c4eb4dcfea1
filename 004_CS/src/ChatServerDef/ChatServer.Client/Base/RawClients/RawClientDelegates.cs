namespace ChatServer.Client.Base.RawClients
{
    /// <summary>
    /// What the chat RawClient does after a failover handler has seen a failed request.
    /// DoIt: the handler has dealt with it, go on. Quit: the client sends no more requests.
    /// </summary>
    public enum FailoverActions
    {
        DoIt,
        Quit,
    }

    public delegate void CallbackDelegate(string haltReason);
    public delegate void CallbackDelegate<T>(T result, string haltReason);
    public delegate FailoverActions FailoverDelegate(int statusCode, string responseContent);
}
