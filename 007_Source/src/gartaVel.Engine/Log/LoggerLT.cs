/*
 * A static logger that stamps each message with UTCDateTime.Now and raises NewMessage with it.
 * Nothing is raised until CreateSingletonLogger has been called, nor while no listener is
 * attached; such messages are lost.
 */
using System;
using gartaVel.Engine.Time;

namespace gartaVel.Engine.Log
{
    public delegate void NewMessageDelegate(LogTypes type, string message, UTCDateTime time);

    /// <summary>
    /// The engine's logger: once created, hands each message on to its NewMessage listeners.
    /// </summary>
    public class LoggerLT
    {
        private static LoggerLT singleton;

        public static event NewMessageDelegate NewMessage;

        public static void CreateSingletonLogger()
        {
            if (singleton == null)
                singleton = new LoggerLT();
        }

        public static void Log(string message) { Write(LogTypes.Debug, message); }
        public static void Warning(string message) { Write(LogTypes.Warning, message); }
        public static void Error(string message) { Write(LogTypes.Error, message); }
        /// <summary>
        /// Logged under the same Error type as Error, so listeners cannot tell the two apart.
        /// </summary>
        public static void Exception(string message) { Write(LogTypes.Error, message); }

        private static void Write(LogTypes type, string message)
        {
            // Copied to a local so a listener removed between the check and the call cannot leave
            // it null.
            NewMessageDelegate handler = NewMessage;
            if (singleton != null && handler != null)
                handler(type, message, UTCDateTime.Now);
        }
    }
}
