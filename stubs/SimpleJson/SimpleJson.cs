// Stand-in for SimpleJson (JSON library): JsonObject/JsonArray with parsing handed on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SimpleJson
{
    public static class SimpleJson
    {
        public static object DeserializeObject(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return Read(doc.RootElement);
            }
        }

        public static T DeserializeObject<T>(string json)
        {
            // Only casts the parsed value, so T must be JsonObject, JsonArray, long, double,
            // string or bool. SimpleJson instead builds T through its serializer strategy.
            return (T)DeserializeObject(json);
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject o = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = Read(p.Value);
                    return o;
                case JsonValueKind.Array:
                    JsonArray a = new JsonArray();
                    foreach (JsonElement i in e.EnumerateArray()) a.Add(Read(i));
                    return a;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }

    public class JsonObject : Dictionary<string, object>
    {
        public string GetString(string key)
        {
            return TryGetValue(key, out object v) ? Convert.ToString(v, CultureInfo.InvariantCulture) : "";
        }

        public int GetInt(string key)
        {
            return Convert.ToInt32(this.GetValueOrDefault(key), CultureInfo.InvariantCulture);
        }

        public bool GetBoolean(string key)
        {
            return Convert.ToBoolean(this.GetValueOrDefault(key), CultureInfo.InvariantCulture);
        }

        public JsonObject GetJsonObject(string key)
        {
            return this.GetValueOrDefault(key) as JsonObject;
        }

        public JsonArray GetJsonArray(string key)
        {
            return this.GetValueOrDefault(key) as JsonArray;
        }

        public override string ToString()
        {
            return JsonSerializer.Serialize<Dictionary<string, object>>(this);
        }
    }

    public class JsonArray : List<object>
    {
        public override string ToString()
        {
            return JsonSerializer.Serialize<List<object>>(this);
        }
    }
}
