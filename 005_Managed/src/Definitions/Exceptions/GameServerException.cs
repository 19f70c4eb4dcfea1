/*
 * Exception that carries a ServerFailureType next to the usual message, so a handler can branch on
 * the kind of failure; ToString puts that code in front of the base exception text.
 */
using System;
using System.Runtime.Serialization;
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Exceptions
{
    public class GameServerException : Exception
    {
        public ServerFailureType FailureType;
        protected GameServerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// No message is passed on, so the base Exception supplies its default message.
        /// </summary>
        public GameServerException(ServerFailureType failType)
        {
            FailureType = failType;
        }

        public GameServerException(ServerFailureType failType, string message)
            : base(message)
        {
            FailureType = failType;
        }

        public override string ToString()
        {
            return "FailureType: " + FailureType + "\n" + base.ToString();
        }

    }
}
