// Replacement for the SDK's dictionary helpers: lookups in parsed JSON that convert the boxed numbers.
using System;
using System.Collections.Generic;
using System.Globalization;

public static class WellezoUtil
{
	/// <summary>The value under key converted to T (long/double/string/bool as JSON gives them); def when missing, null or not convertible.</summary>
	public static T GetOrDefault<T>(this IDictionary<string, object> dict, string key, T def)
	{
		object value;
		if (!dict.TryGetValue(key, out value))
		{
			return def;
		}
		return ConvertTo(value, def);
	}

	public static V GetOrDefault<K, V>(this IDictionary<K, V> dict, K key, V def)
	{
		V value;
		return dict.TryGetValue(key, out value) ? value : def;
	}

	/// <summary>The object under key; null when the dictionary is null or the value is not an object.</summary>
	public static Dictionary<string, object> GetDictionary(this IDictionary<string, object> dict, string key)
	{
		object value;
		if (dict == null || !dict.TryGetValue(key, out value))
		{
			return null;
		}
		return value as Dictionary<string, object>;
	}

	/// <summary>The list under key with each item converted to T (items that don't convert are left out); null when missing.</summary>
	public static List<T> GetList<T>(this IDictionary<string, object> dict, string key)
	{
		object value;
		if (!dict.TryGetValue(key, out value))
		{
			return null;
		}
		List<T> typed = value as List<T>;
		if (typed != null)
		{
			return typed;
		}
		System.Collections.IList list = value as System.Collections.IList;
		if (list == null)
		{
			return null;
		}
		List<T> result = new List<T>(list.Count);
		foreach (object item in list)
		{
			if (item is T || (item == null && default(T) == null))
			{
				result.Add((T)item);
			}
			else
			{
				bool ok;
				T converted = TryConvert<T>(item, out ok);
				if (ok)
				{
					result.Add(converted);
				}
			}
		}
		return result;
	}

	/// <summary>The list of objects under key.</summary>
	public static List<Dictionary<string, object>> GetList(this IDictionary<string, object> dict, string key)
	{
		return dict.GetList<Dictionary<string, object>>(key);
	}

	private static T ConvertTo<T>(object value, T def)
	{
		if (value is T)
		{
			return (T)value;
		}
		bool ok;
		T converted = TryConvert<T>(value, out ok);
		return ok ? converted : def;
	}

	private static T TryConvert<T>(object value, out bool ok)
	{
		ok = false;
		if (value == null)
		{
			return default(T);
		}
		Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
		try
		{
			object result;
			if (type == typeof(string))
			{
				result = Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			else if (type.IsEnum)
			{
				result = value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			else if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
			{
				result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
			else
			{
				return default(T);
			}
			ok = true;
			return (T)result;
		}
		catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
		{
			return default(T);
		}
	}
}
