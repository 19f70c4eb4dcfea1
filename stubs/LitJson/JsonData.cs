// Stand-in for LitJson (not served by NuGet): a parsed JSON value, held as a Newtonsoft.Json token.
using System;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    [JsonConverter(typeof(JsonDataConverter))]
    public class JsonData
    {
        private readonly JToken token;

        internal JsonData(JToken token)
        {
            this.token = token;
        }

        public int Count
        {
            // A plain value counts 0 in this stub, unlike LitJson, where Count on a value that is
            // not an array or object throws InvalidOperationException.
            get { return token is JValue ? 0 : ((JContainer)token).Count; }
        }

        public JsonData this[string name]
        {
            // A missing member gives null here, unlike LitJson, whose object indexer throws
            // KeyNotFoundException.
            get { return Wrap(token[name]); }
        }

        public JsonData this[int index]
        {
            get { return Wrap(token[index]); }
        }

        // The members of an object, each a DictionaryEntry of its name and value.
        public IDictionaryEnumerator GetEnumerator()
        {
            var members = new System.Collections.Generic.Dictionary<string, JsonData>();
            foreach (JProperty property in ((JObject)token).Properties())
                members[property.Name] = new JsonData(property.Value);
            return ((IDictionary)members).GetEnumerator();
        }

        public string ToJson()
        {
            return token.ToString(Formatting.None);
        }

        public override string ToString()
        {
            // Objects and arrays give their JSON text here, unlike LitJson, which gives "JsonData
            // object" or "JsonData array".
            return token.Type == JTokenType.String ? (string)token : ToJson();
        }

        // The value itself when this holds a plain value that converts to the type, else null.
        public object GetValue(Type type)
        {
            JValue value = token as JValue;
            if (value == null || value.Type == JTokenType.Null)
                return null;
            return value.ToObject(type, JsonMapper.Serializer);
        }

        private static JsonData Wrap(JToken child)
        {
            return child == null ? null : new JsonData(child);
        }

        private class JsonDataConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(JsonData);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                return new JsonData(JToken.ReadFrom(reader));
            }

            public override void WriteJson(JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
            {
                ((JsonData)value).token.WriteTo(writer);
            }
        }
    }
}
