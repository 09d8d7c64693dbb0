// Stand-in for the Unity engine (UnityEngine): Resources over the "Resources" folder beside the
// program (a TextAsset is any file; a ScriptableObject is read from <path>.json), and JsonUtility
// (the engine's rules: serialized fields only, enums as numbers, no object references).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>
        /// Each call reads the file again and returns a new object, whereas Unity returns the same
        /// loaded asset object for repeated loads of one path.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(Root, path);
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string name = Path.GetFileName(full);
            foreach (string file in Directory.GetFiles(folder, name + ".*").OrderBy(f => f, StringComparer.Ordinal))
            {
                T asset = LoadFile(file, typeof(T)) as T;
                if (asset != null)
                {
                    return asset;
                }
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            List<T> assets = new List<T>();
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
                {
                    T asset = LoadFile(file, typeof(T)) as T;
                    if (asset != null)
                    {
                        assets.Add(asset);
                    }
                }
            }
            return assets.ToArray();
        }

        private static Object LoadFile(string p_file, Type p_type)
        {
            string name = Path.GetFileNameWithoutExtension(p_file);
            if (typeof(ScriptableObject).IsAssignableFrom(p_type))
            {
                if (Path.GetExtension(p_file) != ".json")
                {
                    return null;
                }
                ScriptableObject asset = ScriptableObject.CreateInstance(p_type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(p_file), asset);
                asset.name = name;
                return asset;
            }
            if (p_type.IsAssignableFrom(typeof(TextAsset)))
            {
                return new TextAsset(name, File.ReadAllText(p_file));
            }
            // Any type that is not a ScriptableObject and cannot hold a TextAsset, such as
            // Texture2D or Sprite, gives null here, whereas Unity loads such assets from the
            // folder.
            return null;
        }
    }

    public static class JsonUtility
    {
        private static readonly object Skip = new object();

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            JsonWriterOptions options = new JsonWriterOptions();
            options.Indented = prettyPrint;
            options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    WriteObject(writer, obj, 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        // Fields present in the JSON are overwritten; the others keep their values.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            // Malformed JSON throws System.Text.Json's JsonException here, while Unity's
            // FromJsonOverwrite throws an ArgumentException.
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                if (document.RootElement.ValueKind == JsonValueKind.Object)
                {
                    ReadInto(document.RootElement, objectToOverwrite, 0);
                }
            }
        }

        // Serialized fields of a type, base class fields first.
        private static List<FieldInfo> Fields(Type p_type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = p_type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Object.IsSerializedField(f) && IsSupported(f.FieldType, true))
                    {
                        fields.Add(f);
                    }
                }
            }
            return fields;
        }

        private static Type ElementType(Type p_type)
        {
            if (p_type.IsArray)
            {
                return p_type.GetElementType();
            }
            if (p_type.IsGenericType && p_type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return p_type.GetGenericArguments()[0];
            }
            return null;
        }

        private static bool IsSupported(Type p_type, bool p_allowList)
        {
            if (p_type.IsPrimitive || p_type.IsEnum || p_type == typeof(string))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(p_type) || typeof(Delegate).IsAssignableFrom(p_type) || p_type.IsAbstract || p_type.IsInterface)
            {
                return false;
            }
            Type element = ElementType(p_type);
            if (element != null)
            {
                return p_allowList && (!p_type.IsArray || p_type.GetArrayRank() == 1) && IsSupported(element, false);
            }
            if (p_type.IsGenericType || p_type.Assembly == typeof(object).Assembly)
            {
                return false;
            }
            return p_type.IsDefined(typeof(SerializableAttribute), false) || (p_type.IsValueType && p_type.Assembly == typeof(Object).Assembly);
        }

        private static void WriteObject(Utf8JsonWriter p_writer, object p_value, int p_depth)
        {
            p_writer.WriteStartObject();
            if (p_depth < 10)
            {
                foreach (FieldInfo f in Fields(p_value.GetType()))
                {
                    p_writer.WritePropertyName(f.Name);
                    WriteValue(p_writer, f.FieldType, f.GetValue(p_value), p_depth);
                }
            }
            p_writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter p_writer, Type p_type, object p_value, int p_depth)
        {
            Type element = ElementType(p_type);
            if (p_type == typeof(string))
            {
                p_writer.WriteStringValue((string)p_value ?? "");
            }
            else if (p_type == typeof(bool))
            {
                p_writer.WriteBooleanValue((bool)p_value);
            }
            else if (p_type == typeof(float))
            {
                p_writer.WriteNumberValue(float.IsFinite((float)p_value) ? (float)p_value : 0f);
            }
            else if (p_type == typeof(double))
            {
                p_writer.WriteNumberValue(double.IsFinite((double)p_value) ? (double)p_value : 0);
            }
            else if (p_type.IsPrimitive || p_type.IsEnum)
            {
                p_writer.WriteNumberValue(Convert.ToInt64(p_value));
            }
            else if (element != null)
            {
                p_writer.WriteStartArray();
                foreach (object item in (IEnumerable)p_value ?? new object[0])
                {
                    WriteValue(p_writer, element, item, p_depth);
                }
                p_writer.WriteEndArray();
            }
            else
            {
                WriteObject(p_writer, p_value ?? Object.NewPlain(p_type), p_depth + 1);
            }
        }

        private static void ReadInto(JsonElement p_json, object p_target, int p_depth)
        {
            if (p_depth >= 10)
            {
                return;
            }
            foreach (FieldInfo f in Fields(p_target.GetType()))
            {
                JsonElement value;
                bool found = p_json.TryGetProperty(f.Name, out value);
                foreach (FormerlySerializedAsAttribute old in f.GetCustomAttributes<FormerlySerializedAsAttribute>())
                {
                    found = found || p_json.TryGetProperty(old.oldName, out value);
                }
                if (found)
                {
                    object read = ReadValue(value, f.FieldType, f.GetValue(p_target), p_depth);
                    if (read != Skip)
                    {
                        f.SetValue(p_target, read);
                    }
                }
            }
        }

        private static object ReadValue(JsonElement p_json, Type p_type, object p_current, int p_depth)
        {
            JsonValueKind kind = p_json.ValueKind;
            Type element = ElementType(p_type);
            if (p_type == typeof(string))
            {
                return kind == JsonValueKind.String ? p_json.GetString() : kind == JsonValueKind.Null ? "" : Skip;
            }
            if (p_type == typeof(bool) && (kind == JsonValueKind.True || kind == JsonValueKind.False))
            {
                return kind == JsonValueKind.True;
            }
            if ((p_type.IsPrimitive || p_type.IsEnum) && kind == JsonValueKind.Number)
            {
                double d = p_json.GetDouble();
                return p_type.IsEnum ? Enum.ToObject(p_type, (long)d)
                    : p_type == typeof(bool) ? d != 0
                    : p_type == typeof(float) || p_type == typeof(double) ? Convert.ChangeType(d, p_type)
                    : Convert.ChangeType((long)d, p_type);
            }
            if (element != null && kind == JsonValueKind.Array)
            {
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonElement item in p_json.EnumerateArray())
                {
                    object read = ReadValue(item, element, null, p_depth + 1);
                    list.Add(read != Skip ? read : element.IsValueType ? Activator.CreateInstance(element) : null);
                }
                if (p_type.IsArray)
                {
                    Array array = Array.CreateInstance(element, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                }
                return list;
            }
            if (element != null || p_type.IsPrimitive || p_type.IsEnum || kind != JsonValueKind.Object)
            {
                return Skip;
            }
            object target = p_current ?? Object.NewPlain(p_type);
            ReadInto(p_json, target, p_depth + 1);
            return target;
        }
    }
}
