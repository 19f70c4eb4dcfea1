/*
 * Implements ISerializerWrapper on top of LitJson's JsonMapper. The stream overloads read or write
 * the whole text and delegate to the string forms, so stream and string calls produce the same
 * JSON.
 */
using System.IO;

namespace gartaVel.Engine.Serialize.SerializerWrapper.LitJson
{
    public class LitJsonSerializerWrapper : ISerializerWrapper
    {
        public T Deserialize<T>(Stream stream)
        {
            // Disposing the StreamReader also closes the caller's stream, so that stream cannot be
            // reused after this call.
            using(var sr = new StreamReader(stream))
            {
                string content = sr.ReadToEnd();
                return Deserialize<T>(content);
            }
        }

        public object Deserialize(Stream stream, System.Type type)
        {
            using (var sr = new StreamReader(stream))
            {
                string content = sr.ReadToEnd();
                return Deserialize(content, type);
            }
        }

        public T Deserialize<T>(string text)
        {
            return global::LitJson.JsonMapper.ToObject<T>(text);
        }

        public object Deserialize(string text, System.Type type)
        {
            return global::LitJson.JsonMapper.ToObject(text, type);
        }

        public void Serialize(object value, Stream stream)
        {
            string output = global::LitJson.JsonMapper.ToJson(value);
            // Disposing the writer flushes the text and also closes the stream passed in.
            using (StreamWriter sw = new StreamWriter(stream))
            {
                sw.Write(output);
            }
        }

        public string Serialize(object value)
        {
            return global::LitJson.JsonMapper.ToJson(value);
        }
    }
}
