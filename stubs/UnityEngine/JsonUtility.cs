// Stand-in for the Unity engine: UnityEngine.JsonUtility, objects to JSON and back by the engine's serialization rules, over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using UnityEngine.Serialization;

namespace UnityEngine
{
	// What is written and read: an object's public fields and its [SerializeField] non-public ones, base class first, that are not
	// static, const, readonly or [NonSerialized], and whose type is a number, bool, char, string or enum, a [Serializable] class or
	// struct of the game's or the engine's, or a List<> or array of those. Properties, dictionaries, lists of lists and engine
	// objects are left out. Nothing is ever null, in the text or in what is read: a null string is "", a null list [] and a null
	// object a new one. Reading sets the fields that the text names (or names under a [FormerlySerializedAs] name) and leaves the
	// rest as the type's constructor made them.
	public static partial class JsonUtility
	{
		const int max_depth_ = 10;
		static readonly ConcurrentDictionary<Type, FieldInfo[]> fields_ = new ConcurrentDictionary<Type, FieldInfo[]>();

		public static string ToJson(object obj)
		{
			if (obj == null) return "";
			var ms = new MemoryStream();
			using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) {
				WriteObject(w, obj, 0);
			}
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		public static T FromJson<T>(string json)
		{
			if (string.IsNullOrWhiteSpace(json)) return default(T);
			using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip })) {
				if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
				// Unity's FromJson throws an ArgumentException for a type derived from
				// UnityEngine.Object, such as a MonoBehaviour or ScriptableObject, and points to
				// FromJsonOverwrite instead. This stub checks no such type: it makes the instance
				// through NewInstance and fills its fields like any other.
				return (T)ReadObject(doc.RootElement, typeof(T), null, 0);
			}
		}

		static FieldInfo[] Fields(Type type)
		{
			return fields_.GetOrAdd(type, t => {
				var chain = new List<Type>();
				for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType) chain.Insert(0, b);
				return chain.SelectMany(b => b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					.Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType, true))
					.ToArray();
			});
		}

		static bool IsSerializable(Type type, bool allow_list)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return type != typeof(IntPtr) && type != typeof(UIntPtr);
			if (type.IsArray) return allow_list && type.GetArrayRank() == 1 && IsSerializable(type.GetElementType(), false);
			if (IsList(type)) return allow_list && IsSerializable(type.GetGenericArguments()[0], false);
			return IsCustom(type);
		}

		static bool IsList(Type type) { return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsCustom(Type type)
		{
			return (type.IsClass || (type.IsValueType && !type.IsPrimitive)) && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
				&& type.Assembly != typeof(object).Assembly && !(type.Namespace ?? "").StartsWith("System");
		}

		static object NewInstance(Type type)
		{
			if (type.IsValueType) return Activator.CreateInstance(type);
			try { return Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
		}

		static void WriteObject(Utf8JsonWriter w, object obj, int depth)
		{
			w.WriteStartObject();
			foreach (FieldInfo f in Fields(obj.GetType())) {
				if (depth >= max_depth_ && IsCustom(f.FieldType)) continue;
				w.WritePropertyName(f.Name);
				WriteValue(w, f.FieldType, f.GetValue(obj), depth);
			}
			w.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter w, Type type, object value, int depth)
		{
			if (type == typeof(string)) w.WriteStringValue((string)value ?? "");
			else if (type == typeof(bool)) w.WriteBooleanValue((bool)value);
			else if (type == typeof(float)) w.WriteNumberValue((float)value);
			else if (type == typeof(double)) w.WriteNumberValue((double)value);
			else if (type == typeof(ulong)) w.WriteNumberValue((ulong)value);
			else if (type.IsEnum || type.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			else if (type.IsArray || IsList(type)) {
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				w.WriteStartArray();
				if (value != null) foreach (object e in (IEnumerable)value) WriteValue(w, element, e, depth + 1);
				w.WriteEndArray();
			}
			else WriteObject(w, value ?? NewInstance(type), depth + 1);
		}

		// fills target (a new one when null) from the object's named fields; fields still null then get an empty value
		static object ReadObject(JsonElement json, Type type, object target, int depth)
		{
			object obj = target ?? NewInstance(type);
			foreach (FieldInfo f in Fields(obj.GetType())) {
				JsonElement value = default(JsonElement);
				bool named = json.ValueKind == JsonValueKind.Object && json.TryGetProperty(f.Name, out value)
					|| f.GetCustomAttributes<FormerlySerializedAsAttribute>().Any(a => json.TryGetProperty(a.oldName, out value));
				if (named) f.SetValue(obj, ReadValue(value, f.FieldType, f.GetValue(obj), depth));
				else if (f.GetValue(obj) == null) f.SetValue(obj, Empty(f.FieldType, depth));
			}
			return obj;
		}

		static object Empty(Type type, int depth)
		{
			if (type == typeof(string)) return "";
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (IsList(type)) return Activator.CreateInstance(type);
			return depth < max_depth_ ? ReadObject(default(JsonElement), type, null, depth + 1) : null;
		}

		static object ReadValue(JsonElement json, Type type, object current, int depth)
		{
			JsonValueKind kind = json.ValueKind;
			if (type == typeof(string)) {
				if (kind == JsonValueKind.String) return json.GetString();
				return kind == JsonValueKind.Null ? "" : json.GetRawText();
			}
			if (type == typeof(bool)) {
				if (kind == JsonValueKind.True || kind == JsonValueKind.False) return json.GetBoolean();
				if (kind == JsonValueKind.Number) return json.GetDouble() != 0;
				return kind == JsonValueKind.String && string.Equals(json.GetString(), "true", StringComparison.OrdinalIgnoreCase);
			}
			if (type.IsEnum || type.IsPrimitive) {
				Type number = type.IsEnum ? Enum.GetUnderlyingType(type) : type;
				object n;
				if (kind == JsonValueKind.Number) n = ReadNumber(json, number);
				else if (kind == JsonValueKind.String && type.IsEnum && Enum.IsDefined(type, json.GetString())) return Enum.Parse(type, json.GetString());
				else if (kind == JsonValueKind.String && double.TryParse(json.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) n = Convert.ChangeType(d, number, CultureInfo.InvariantCulture);
				else n = Activator.CreateInstance(number);
				return type.IsEnum ? Enum.ToObject(type, n) : n;
			}
			if (type.IsArray || IsList(type)) {
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				if (kind == JsonValueKind.Array) foreach (JsonElement e in json.EnumerateArray()) list.Add(ReadValue(e, element, null, depth + 1));
				if (!type.IsArray) return list;
				var array = Array.CreateInstance(element, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			if (kind == JsonValueKind.Object) return ReadObject(json, type, current, depth + 1);
			return current ?? Empty(type, depth);
		}

		static object ReadNumber(JsonElement json, Type number)
		{
			if (number == typeof(float)) return (float)json.GetDouble();
			if (number == typeof(double)) return json.GetDouble();
			if (number == typeof(ulong) && json.TryGetUInt64(out ulong u)) return u;
			if (json.TryGetInt64(out long l)) return Convert.ChangeType(number == typeof(char) ? (object)(ushort)l : l, number, CultureInfo.InvariantCulture);
			return Convert.ChangeType(Math.Truncate(json.GetDouble()), number, CultureInfo.InvariantCulture);
		}
	}
}
