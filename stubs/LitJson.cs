// Stand-in for LitJson: JsonMapper (ToJson, ToObject, ToObject<T>) and JsonData, parsing through System.Text.Json.
// Behaves as LitJson does where the game looks: JsonData keeps key order; a new JsonData becomes an object when a key
// is set and an array on Add; ToString gives a string's raw text, a number's invariant text, "True"/"False";
// ToJson writes doubles with ".0", escapes non-ASCII as \uXXXX; objects are written as public properties then
// public fields (of a UnityEngine.Object only its "name" property from the engine); enums as numbers.
// ToObject<T> fills public fields/properties by name, skips unknown members, converts numbers leniently.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace LitJson
{
    public enum JsonType { None, Object, Array, String, Int, Long, Double, Boolean }

    public class JsonException : ApplicationException
    {
        public JsonException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class JsonData : IDictionary
    {
        JsonType type;
        object value;
        List<JsonData> list;
        Dictionary<string, JsonData> dict;
        List<KeyValuePair<string, JsonData>> entries;

        public JsonData() { }
        public JsonData(bool b) { Set(JsonType.Boolean, b); }
        public JsonData(int n) { Set(JsonType.Int, n); }
        public JsonData(long n) { Set(JsonType.Long, n); }
        public JsonData(double n) { Set(JsonType.Double, n); }
        public JsonData(string s) { Set(JsonType.String, s); }
        public JsonData(object obj)
        {
            switch (obj)
            {
                case bool b: Set(JsonType.Boolean, b); break;
                case int i: Set(JsonType.Int, i); break;
                case long l: Set(JsonType.Long, l); break;
                case double d: Set(JsonType.Double, d); break;
                case float f: Set(JsonType.Double, (double)f); break;
                case string s: Set(JsonType.String, s); break;
                default: throw new ArgumentException("Unable to wrap the given object with JsonData");
            }
        }
        void Set(JsonType t, object v) { type = t; value = v; }

        /// <summary>
        /// LitJson also converts long implicitly and has explicit conversions back to bool, int,
        /// long, double and string. This stub has neither, so a long assigned here goes through the
        /// double operator and becomes a Double node, not a Long one.
        /// </summary>
        public static implicit operator JsonData(bool data) { return new JsonData(data); }
        public static implicit operator JsonData(int data) { return new JsonData(data); }
        public static implicit operator JsonData(double data) { return new JsonData(data); }
        public static implicit operator JsonData(string data) { return new JsonData(data); }

        /// <summary>
        /// LitJson also offers IsBoolean, IsDouble, IsInt, IsLong, IsString and GetJsonType. Only
        /// these two checks exist in this stub.
        /// </summary>
        public bool IsObject { get { return type == JsonType.Object; } }
        public bool IsArray { get { return type == JsonType.Array; } }

        List<JsonData> EnsureList()
        {
            if (type == JsonType.None) { type = JsonType.Array; list = new List<JsonData>(); }
            if (type != JsonType.Array) throw new InvalidOperationException("Instance of JsonData is not a list");
            return list;
        }
        Dictionary<string, JsonData> EnsureDictionary()
        {
            if (type == JsonType.None) { type = JsonType.Object; dict = new Dictionary<string, JsonData>(); entries = new List<KeyValuePair<string, JsonData>>(); }
            if (type != JsonType.Object) throw new InvalidOperationException("Instance of JsonData is not a dictionary");
            return dict;
        }
        ICollection EnsureCollection()
        {
            if (type == JsonType.Array) return list;
            if (type == JsonType.Object) return dict;
            throw new InvalidOperationException("The JsonData instance has to be initialized first");
        }

        public int Count { get { return EnsureCollection().Count; } }
        public ICollection<string> Keys { get { return EnsureDictionary().Keys; } }

        public JsonData this[string prop]
        {
            get { return EnsureDictionary()[prop]; }
            set
            {
                if (EnsureDictionary().ContainsKey(prop)) entries[entries.FindIndex(e => e.Key == prop)] = new KeyValuePair<string, JsonData>(prop, value);
                else entries.Add(new KeyValuePair<string, JsonData>(prop, value));
                dict[prop] = value;
            }
        }

        public JsonData this[int index]
        {
            get
            {
                EnsureCollection();
                return type == JsonType.Array ? list[index] : entries[index].Value;
            }
            set
            {
                EnsureCollection();
                if (type == JsonType.Array) { list[index] = value; return; }
                var key = entries[index].Key;
                entries[index] = new KeyValuePair<string, JsonData>(key, value);
                dict[key] = value;
            }
        }

        public int Add(object value)
        {
            EnsureList().Add(value == null || value is JsonData ? (JsonData)value : new JsonData(value));
            return list.Count - 1;
        }

        public void Clear()
        {
            if (type == JsonType.Object) { dict.Clear(); entries.Clear(); }
            else if (type == JsonType.Array) list.Clear();
        }

        // IDictionary (GameBean 把它转成 IDictionary 用 Contains/Remove)
        bool IDictionary.Contains(object key) { return EnsureDictionary().ContainsKey((string)key); }
        void IDictionary.Remove(object key)
        {
            if (EnsureDictionary().Remove((string)key)) entries.RemoveAll(e => e.Key == (string)key);
        }
        void IDictionary.Add(object key, object value)
        {
            var k = (string)key;
            if (EnsureDictionary().ContainsKey(k)) throw new ArgumentException("An item with the same key has already been added: " + k);
            this[k] = value == null || value is JsonData ? (JsonData)value : new JsonData(value);
        }
        object IDictionary.this[object key] { get { return this[(string)key]; } set { this[(string)key] = value == null || value is JsonData ? (JsonData)value : new JsonData(value); } }
        ICollection IDictionary.Keys { get { EnsureDictionary(); return entries.ConvertAll(e => e.Key); } }
        ICollection IDictionary.Values { get { EnsureDictionary(); return entries.ConvertAll(e => e.Value); } }
        bool IDictionary.IsFixedSize { get { return false; } }
        bool IDictionary.IsReadOnly { get { return false; } }
        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            EnsureDictionary();
            var h = new System.Collections.Specialized.OrderedDictionary();
            foreach (var e in entries) h.Add(e.Key, e.Value);
            return h.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return type == JsonType.Object ? ((IDictionary)this).GetEnumerator() : EnsureCollection().GetEnumerator();
        }
        void ICollection.CopyTo(Array array, int index) { EnsureCollection().CopyTo(array, index); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }

        public override string ToString()
        {
            switch (type)
            {
                case JsonType.Array: return "JsonData array";
                case JsonType.Object: return "JsonData object";
                case JsonType.Boolean: return (bool)value ? "True" : "False";
                case JsonType.Int: return ((int)value).ToString(CultureInfo.InvariantCulture);
                case JsonType.Long: return ((long)value).ToString(CultureInfo.InvariantCulture);
                case JsonType.Double: return ((double)value).ToString(CultureInfo.InvariantCulture);
                case JsonType.String: return (string)value;
                default: return "Uninitialized JsonData";
            }
        }

        public string ToJson()
        {
            var sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        internal void Write(StringBuilder sb)
        {
            switch (type)
            {
                case JsonType.Array:
                    sb.Append('[');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        if (list[i] == null) sb.Append("null"); else list[i].Write(sb);
                    }
                    sb.Append(']');
                    break;
                case JsonType.Object:
                    sb.Append('{');
                    for (int i = 0; i < entries.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        JsonMapper.WriteString(sb, entries[i].Key);
                        sb.Append(':');
                        if (entries[i].Value == null) sb.Append("null"); else entries[i].Value.Write(sb);
                    }
                    sb.Append('}');
                    break;
                case JsonType.Boolean: sb.Append((bool)value ? "true" : "false"); break;
                case JsonType.Int:
                case JsonType.Long: sb.Append(ToString()); break;
                case JsonType.Double: JsonMapper.WriteDouble(sb, (double)value); break;
                case JsonType.String: JsonMapper.WriteString(sb, (string)value); break;
                default: sb.Append("null"); break;
            }
        }

        internal object RawValue { get { return value; } }
        internal JsonData AsObject() { EnsureDictionary(); return this; }
        internal JsonData AsArray() { EnsureList(); return this; }
    }

    public static class JsonMapper
    {
        const int maxDepth = 100;

        public static string ToJson(object obj)
        {
            var sb = new StringBuilder();
            Write(sb, obj, 0);
            return sb.ToString();
        }

        public static JsonData ToObject(string json)
        {
            try
            {
                using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
                return Read(doc.RootElement);
            }
            catch (System.Text.Json.JsonException e) { throw new JsonException("Invalid JSON text: " + e.Message, e); }
        }

        public static T ToObject<T>(string json) { return (T)Convert(ToObject(json), typeof(T)); }

        static JsonData Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JsonData().AsObject();
                    foreach (var p in e.EnumerateObject()) o[p.Name] = Read(p.Value);
                    return o;
                case JsonValueKind.Array:
                    var a = new JsonData().AsArray();
                    foreach (var x in e.EnumerateArray()) a.Add(Read(x));
                    return a;
                case JsonValueKind.String: return new JsonData(e.GetString());
                case JsonValueKind.Number:
                    string raw = e.GetRawText();
                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0)
                    {
                        if (e.TryGetInt32(out int i)) return new JsonData(i);
                        if (e.TryGetInt64(out long l)) return new JsonData(l);
                    }
                    return new JsonData(e.GetDouble());
                case JsonValueKind.True: return new JsonData(true);
                case JsonValueKind.False: return new JsonData(false);
                default: return null;
            }
        }

        static object Convert(JsonData data, Type t)
        {
            if (t == typeof(JsonData) || t == typeof(object) && data != null && (data.IsArray || data.IsObject)) return data;
            if (data == null)
            {
                if (t.IsValueType && Nullable.GetUnderlyingType(t) == null) throw new JsonException("Can't assign null to an instance of type " + t);
                return null;
            }
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t.IsArray)
            {
                if (!data.IsArray) throw new JsonException("Type " + t + " can't act as an array");
                var arr = Array.CreateInstance(t.GetElementType(), data.Count);
                for (int i = 0; i < data.Count; i++) arr.SetValue(Convert(data[i], t.GetElementType()), i);
                return arr;
            }
            if (data.IsArray)
            {
                if (!typeof(IList).IsAssignableFrom(t)) throw new JsonException("Type " + t + " can't act as an array");
                var l = (IList)Activator.CreateInstance(t);
                var et = t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object);
                for (int i = 0; i < data.Count; i++) l.Add(Convert(data[i], et));
                return l;
            }
            if (data.IsObject)
            {
                var inst = Activator.CreateInstance(t, true);
                if (inst is IDictionary d)
                {
                    var vt = t.IsGenericType ? t.GetGenericArguments()[1] : typeof(object);
                    foreach (var k in data.Keys) d[k] = Convert(data[k], vt);
                    return inst;
                }
                foreach (var k in data.Keys)
                {
                    var f = t.GetField(k, BindingFlags.Public | BindingFlags.Instance);
                    if (f != null) { f.SetValue(inst, Convert(data[k], f.FieldType)); continue; }
                    var p = t.GetProperty(k, BindingFlags.Public | BindingFlags.Instance);
                    if (p != null && p.CanWrite) p.SetValue(inst, Convert(data[k], p.PropertyType));
                }
                return inst;
            }
            object v = data.RawValue;
            try
            {
                if (t.IsEnum) return v is string s ? Enum.Parse(t, s) : Enum.ToObject(t, v);
                if (t == typeof(object)) return v;
                // ChangeType here turns a JSON 1.5 into 2 for an int field. LitJson has no
                // importer from double to int and throws JsonException instead.
                return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (!(e is JsonException))
            {
                throw new JsonException("Can't assign value '" + v + "' (type " + v.GetType() + ") to type " + t, e);
            }
        }

        static void Write(StringBuilder sb, object obj, int depth)
        {
            if (depth > maxDepth) throw new JsonException("Max allowed object depth reached while trying to export from type " + obj.GetType());
            switch (obj)
            {
                case null: sb.Append("null"); return;
                case JsonData jd: jd.Write(sb); return;
                case string s: WriteString(sb, s); return;
                case char c: WriteString(sb, c.ToString()); return;
                case bool b: sb.Append(b ? "true" : "false"); return;
                case double d: WriteDouble(sb, d); return;
                case float f: WriteNumber(sb, f.ToString("R", CultureInfo.InvariantCulture)); return;
                case Enum en: sb.Append(System.Convert.ToInt64(en).ToString(CultureInfo.InvariantCulture)); return;
                case IConvertible ic when obj.GetType().IsPrimitive: sb.Append(ic.ToString(CultureInfo.InvariantCulture)); return;
                case IDictionary dict:
                    sb.Append('{');
                    bool first = true;
                    foreach (DictionaryEntry e in dict)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        WriteString(sb, e.Key.ToString());
                        sb.Append(':');
                        Write(sb, e.Value, depth + 1);
                    }
                    sb.Append('}');
                    return;
                case IEnumerable items:
                    sb.Append('[');
                    bool firstItem = true;
                    foreach (var x in items)
                    {
                        if (!firstItem) sb.Append(',');
                        firstItem = false;
                        Write(sb, x, depth + 1);
                    }
                    sb.Append(']');
                    return;
            }
            // 对象: 先公有属性, 后公有字段
            var t = obj.GetType();
            var engine = typeof(UnityEngine.Object).Assembly;
            sb.Append('{');
            bool any = false;
            void Member(string name, object value)
            {
                if (any) sb.Append(',');
                any = true;
                WriteString(sb, name);
                sb.Append(':');
                Write(sb, value, depth + 1);
            }
            foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!p.CanRead || p.GetIndexParameters().Length > 0) continue;
                if (p.DeclaringType.Assembly == engine && p.Name != "name") continue;
                Member(p.Name, p.GetValue(obj));
            }
            foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.DeclaringType.Assembly != engine) Member(f.Name, f.GetValue(obj));
            sb.Append('}');
        }

        internal static void WriteDouble(StringBuilder sb, double d)
        {
            WriteNumber(sb, d.ToString("R", CultureInfo.InvariantCulture));
        }
        static void WriteNumber(StringBuilder sb, string s)
        {
            sb.Append(s);
            if (s.IndexOf('.') < 0 && s.IndexOf('E') < 0) sb.Append(".0");
        }

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\b': sb.Append("\\b"); break;
                    default:
                        if (c >= 32 && c <= 126) sb.Append(c);
                        else sb.Append("\\u").Append(((int)c).ToString("X4"));
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
