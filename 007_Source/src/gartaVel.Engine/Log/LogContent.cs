using gartaVel.Engine.Time;

namespace gartaVel.Engine.Log
{
    /// <summary>
    /// One log message, as it is reported to the server.
    /// </summary>
    public class LogContent
    {
        public LogTypes LogType { get; set; }
        public string Message { get; set; }
        public UTCDateTime time;
    }
}
