// Stand-in for Org.Json.JSONObject (Mono.Android): a JSON object read with Newtonsoft.Json.
using Newtonsoft.Json.Linq;

namespace Org.Json
{
    public partial class JSONObject : Java.Lang.Object
    {
        private readonly JObject _json;

        public JSONObject()
        {
            _json = new JObject();
        }

        public JSONObject(string json)
        {
            _json = JObject.Parse(json);
        }

        /// <summary>The value as text, or fallback when the name is missing or null.</summary>
        public string OptString(string name, string fallback)
        {
            var value = _json[name];
            return value == null || value.Type == JTokenType.Null ? fallback : value.ToString();
        }

        public override string ToString() => _json.ToString(Newtonsoft.Json.Formatting.None);
    }
}
