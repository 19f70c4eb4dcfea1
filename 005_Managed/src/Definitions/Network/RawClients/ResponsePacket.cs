/*
 * Generic envelope that carries only a typed return value. Unlike the request envelope it has no
 * version field.
 */
namespace Inn.Network.API.Definitions.Network.RawClients
{
    public class ResponsePacket<T>
    {
        //--------------------------------------------
        // 필드
        //--------------------------------------------
        private T returnValue;

        //--------------------------------------------
        // Property
        //--------------------------------------------
        public T ReturnValue { get { return this.returnValue; } set { this.returnValue = value; } }
    }
}
