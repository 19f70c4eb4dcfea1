/*
 * Serializer contract: objects go to and from a stream or a string, typed generically or by a
 * runtime Type.
 */
using System.IO;

namespace gartaVel.Engine.Serialize.SerializerWrapper
{
    public interface ISerializerWrapper
    {
        T Deserialize<T>(Stream stream);
        object Deserialize(Stream stream, System.Type type);
        T Deserialize<T>(string text);
        object Deserialize(string text, System.Type type);
        void Serialize(object value, Stream stream);
        string Serialize(object value);
    }
}
