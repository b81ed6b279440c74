using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using UnityEngine;

/// <summary>
/// The game's config records (teams, catalogue players, draft hooks, ...), read with protobuf-net
/// from a ProtoData stream: src/Resources/ProtoData.bytes, packed from ProtoData.json (see
/// README). DataFile may point it at another file. It loads in its start initializer, or on first use.
/// </summary>
public class SVProtoDatabase : MonoBehaviour
{
	private static string s_dataFile = Path.Combine(AppContext.BaseDirectory, "Resources", "ProtoData.bytes");
	private static List<ProtoData> s_records;
	private static Dictionary<Type, object> s_cache = new Dictionary<Type, object>();

	public static string DataFile
	{
		get { return s_dataFile; }
		set { s_dataFile = value; s_records = null; s_cache.Clear(); }
	}

	private void Awake()
	{
		SVStartupManager.AddInitializer(StartupInitializer);
	}

	public static IEnumerator StartupInitializer()
	{
		Load();
		yield break;
	}

	private static List<ProtoData> Load()
	{
		if (s_records == null)
		{
			ProtoDerivedFromDataAttribute.RegisterAll();
			using (FileStream stream = File.OpenRead(s_dataFile))
			{
				s_records = Serializer.Deserialize<List<ProtoData>>(stream);
			}
		}
		return s_records;
	}

	/// <summary>
	/// Every record of type T by id. With shouldCache the same dictionary is kept and given again;
	/// otherwise each call builds a new one.
	/// </summary>
	public static Dictionary<string, T> GetDataByType<T>(bool shouldCache) where T : ProtoData
	{
		object cached;
		if (shouldCache && s_cache.TryGetValue(typeof(T), out cached))
		{
			return (Dictionary<string, T>)cached;
		}
		var result = new Dictionary<string, T>();
		foreach (ProtoData record in Load())
		{
			if (record is T)
			{
				result[record.id] = (T)record;
			}
		}
		if (shouldCache)
		{
			s_cache[typeof(T)] = result;
		}
		return result;
	}

	public static T GetDataByTypeAndId<T>(string id) where T : ProtoData
	{
		T record;
		GetDataByType<T>(true).TryGetValue(id, out record);
		return record;
	}

	/// <summary>A numeric setting; 0 when there is none.</summary>
	public static float GetSetting(string name)
	{
		ProtoSetting setting = GetDataByTypeAndId<ProtoSetting>(name);
		return setting != null ? setting.value : 0f;
	}
}
