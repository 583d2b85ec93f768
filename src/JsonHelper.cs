/*
 * Converts between JSON text, plain dictionaries and lists, and typed objects by matching public
 * instance field names. Parse turns text into nested Dictionary<string, object>, List<object> and
 * scalars. FromJson and FromJsonValue build typed objects from those, while ToJson and ToJsonValue
 * go the other way so that Serialize can write text. Properties are ignored in both directions,
 * and fields missing from the data keep their defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

/// <summary>
/// JSON テキストと辞書、辞書とクラスの public フィールドを名前で対応させて変換する。
/// </summary>
public static class JsonHelper
{
	/// <summary>
	/// public フィールド (readonly を含む) を名前をキーにした辞書にする。
	/// </summary>
	public static IDictionary ToJson(object obj)
	{
		var dict = new Dictionary<string, object>();
		foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			dict[field.Name] = ToJsonValue(field.GetValue(obj));
		}
		return dict;
	}

	static object ToJsonValue(object value)
	{
		// Strings, primitives and decimal pass through unchanged.
		if (value == null || value is string || value.GetType().IsPrimitive || value is decimal) {
			return value;
		}
		// Enums become their number, for example ItemCategoryId.CLUB_MONEY becomes 3.
		if (value is Enum) {
			return Convert.ToInt64(value);
		}
		// Dictionaries are checked before IEnumerable because a dictionary is also enumerable.
		// Keys are turned into strings.
		if (value is IDictionary) {
			var dict = new Dictionary<string, object>();
			foreach (DictionaryEntry entry in (IDictionary)value) {
				dict[entry.Key.ToString()] = ToJsonValue(entry.Value);
			}
			return dict;
		}
		// Strings were handled above, so they never become lists of characters.
		if (value is IEnumerable) {
			var list = new List<object>();
			foreach (object item in (IEnumerable)value) {
				list.Add(ToJsonValue(item));
			}
			return list;
		}
		return ToJson(value);
	}

	/// <summary>
	/// data[key] の辞書からオブジェクトを作る。キーが無いか辞書でなければ false。
	/// </summary>
	public static bool FromJson<T>(IDictionary data, out T obj, string key)
	{
		obj = default(T);
		if (data == null || !data.Contains(key)) {
			return false;
		}
		// A value that is not a dictionary becomes null, so the inner call returns false.
		return FromJson(data[key] as IDictionary, out obj);
	}

	/// <summary>
	/// 辞書のキーと同じ名前の public フィールドに値を入れる。変換できなければ false。
	/// </summary>
	public static bool FromJson<T>(IDictionary data, out T obj)
	{
		obj = default(T);
		if (data == null) {
			return false;
		}
		// Any conversion exception gives false and leaves obj at its default.
		try {
			obj = (T)FromJsonValue(data, typeof(T));
			return true;
		}
		catch (Exception) {
			return false;
		}
	}

	/// <summary>
	/// JSON の値を型に合わせて変換する。
	/// </summary>
	public static object FromJsonValue(object value, Type type)
	{
		if (value == null) {
			// null becomes the type's default: 0 for numbers, false for bool, and null for
			// references.
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
		// A value already of the target type is returned as is, except dictionaries and lists.
		// Those are rebuilt so that their elements get converted.
		if (type.IsInstanceOfType(value) && !(value is IDictionary) && !(value is IList)) {
			return value;
		}
		// Nullable<T> converts through T, for example a long 5 for int? gives int 5.
		Type underlying = Nullable.GetUnderlyingType(type);
		if (underlying != null) {
			return FromJsonValue(value, underlying);
		}
		if (type.IsEnum) {
			// Numbers map to enum members by value, so 3 for ItemCategoryId gives CLUB_MONEY.
			return Enum.ToObject(type, Convert.ToInt64(value));
		}
		if (type == typeof(string)) {
			return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}
		// Numeric flags become bool: 0 is false and anything else is true.
		if (type == typeof(bool) && !(value is bool)) {
			return Convert.ToInt64(value) != 0;
		}
		if (type.IsPrimitive || type == typeof(decimal)) {
			// Parse yields long or double, so this narrows them, for example long 7 to int 7. An
			// out-of-range value throws OverflowException, which FromJson turns into false.
			return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}
		if (type == typeof(object)) {
			return value;
		}
		if (type.IsArray) {
			var list = (IList)value;
			// value must be a list here, or the cast throws.
			Array array = Array.CreateInstance(type.GetElementType(), list.Count);
			for (int i = 0; i < list.Count; i++) {
				array.SetValue(FromJsonValue(list[i], type.GetElementType()), i);
			}
			return array;
		}
		// Keys are converted too, so string JSON keys can fill a Dictionary<int, T>; for example
		// "5" reaches ChangeType and becomes 5.
		if (typeof(IDictionary).IsAssignableFrom(type) && type.IsGenericType) {
			Type[] args = type.GetGenericArguments();
			var dict = (IDictionary)Activator.CreateInstance(type);
			foreach (DictionaryEntry entry in (IDictionary)value) {
				dict[FromJsonValue(entry.Key, args[0])] = FromJsonValue(entry.Value, args[1]);
			}
			return dict;
		}
		if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType) {
			var list = (IList)Activator.CreateInstance(type);
			foreach (object item in (IList)value) {
				list.Add(FromJsonValue(item, type.GetGenericArguments()[0]));
			}
			return list;
		}
		var data = (IDictionary)value;
		// Allows a non-public parameterless constructor. Fields with no entry in data keep
		// whatever the constructor set.
		object obj = Activator.CreateInstance(type, true);
		foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			if (data.Contains(field.Name)) {
				field.SetValue(obj, FromJsonValue(data[field.Name], field.FieldType));
			}
		}
		return obj;
	}

	/// <summary>
	/// JSON テキストを Dictionary&lt;string, object&gt; / List&lt;object&gt; / long / double / string / bool にする。
	/// </summary>
	public static object Parse(string text)
	{
		// The using block disposes the document, which is why ToObject copies everything into
		// plain objects first.
		using (JsonDocument doc = JsonDocument.Parse(text)) {
			return ToObject(doc.RootElement);
		}
	}

	static object ToObject(JsonElement element)
	{
		switch (element.ValueKind) {
		case JsonValueKind.Object:
			var dict = new Dictionary<string, object>();
			foreach (JsonProperty p in element.EnumerateObject()) {
				dict[p.Name] = ToObject(p.Value);
			}
			return dict;
		case JsonValueKind.Array:
			var list = new List<object>();
			foreach (JsonElement e in element.EnumerateArray()) {
				list.Add(ToObject(e));
			}
			return list;
		case JsonValueKind.String:
			return element.GetString();
		case JsonValueKind.Number:
			long integer;
			// Integers that fit in a long stay long. Others, such as 1.5 or 1e30, become double.
			return element.TryGetInt64(out integer) ? (object)integer : element.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			// null and any other kind give null.
			return null;
		}
	}

	/// <summary>
	/// 辞書やリストを JSON テキストにする。
	/// </summary>
	public static string Serialize(object value)
	{
		return JsonSerializer.Serialize(value);
	}
}
