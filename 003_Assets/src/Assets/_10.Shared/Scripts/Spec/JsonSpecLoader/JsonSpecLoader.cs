/*
 * Loads a text asset by path, decodes its bytes as UTF-8, and deserializes that JSON text into the
 * requested type T.
 */
using gartaVel.Engine.Serialize;
using System.Text;

namespace Assets._10.Shared.Scripts.Spec.JsonSpecLoader
{
    public class JsonSpecLoader
    {
        public static T Load<T>(string path)
        {
            var file = CommonTools.TextAsset.Load(path, false);

            var data = Encoding.UTF8.GetString(file.bytes);

            return JsonSerializer.Deserialize<T>(data);
        }
    }
}
