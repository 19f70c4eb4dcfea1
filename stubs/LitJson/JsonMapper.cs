// Stand-in for LitJson (not served by NuGet): the members the project calls, handing the work on to Newtonsoft.Json.
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace LitJson
{
    public static class JsonMapper
    {
        // LitJson writes public fields and properties and sets properties whatever their setter's access.
        private class LitJsonContractResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                PropertyInfo propertyInfo = member as PropertyInfo;
                if (!property.Writable && propertyInfo != null && propertyInfo.GetSetMethod(true) != null)
                    property.Writable = true;
                return property;
            }
        }

        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new LitJsonContractResolver(),
            DateTimeZoneHandling = DateTimeZoneHandling.Utc,
            DateParseHandling = DateParseHandling.None,
            FloatFormatHandling = FloatFormatHandling.Symbol,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        internal static readonly Newtonsoft.Json.JsonSerializer Serializer = Newtonsoft.Json.JsonSerializer.Create(Settings);

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, Settings);
        }

        public static JsonData ToObject(string json)
        {
            return JsonConvert.DeserializeObject<JsonData>(json, Settings);
        }

        /// <summary>
        /// Bad or mismatched JSON throws Newtonsoft.Json's JsonReaderException or
        /// JsonSerializationException here, not LitJson's JsonException.
        /// </summary>
        public static T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        public static object ToObject(string json, Type type)
        {
            return JsonConvert.DeserializeObject(json, type, Settings);
        }
    }
}
