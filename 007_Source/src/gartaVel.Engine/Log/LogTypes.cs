/*
 * Kinds of log message; LoggerLT writes only Debug, Warning and Error.
 */
namespace gartaVel.Engine.Log
{
    public enum LogTypes
    {
        Empty,
        Debug,
        Info,
        Notice,
        Normal,
        Warning,
        Error,
    }
}
