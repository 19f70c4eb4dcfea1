/*
 * Generic envelope that pairs a version record with a payload of any type. Both are plain get/set
 * properties over private fields with no checks, so either may be left null.
 */
namespace Inn.Network.API.Definitions.Network.RawClients
{
    public class RequestPacket<T>
    {
        //--------------------------------------------
        // 필드
        //--------------------------------------------
        private VersionInfo version;
        private T content;

        //--------------------------------------------
        // Property
        //--------------------------------------------
        public VersionInfo Version { get { return this.version; } set { this.version = value; } }
        public T Content { get { return this.content; } set { this.content = value; } }
    }
}
