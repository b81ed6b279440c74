using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk;

/// <summary>
/// The runtime config (CZRT_* values, experiments), fetched at startup from ZrtCfg.get; Values
/// and Current are the same store.
/// </summary>
public class SVZRuntime : MonoBehaviour
{
	public static Dictionary<string, object> Values = new Dictionary<string, object>();

	public static Dictionary<string, object> Current
	{
		get { return Values; }
	}

	private void Awake()
	{
		SVStartupManager.AddInitializer(Load);
	}

	private IEnumerator Load()
	{
		bool replied = false;
		ZrtCfgService.Get(delegate (Dictionary<string, object> result)
		{
			Values = result.GetDictionary(ZrtCfgService.kResponseClientZRuntimeCfg) ?? new Dictionary<string, object>();
			replied = true;
		});
		while (!replied)
		{
			yield return null;
		}
	}
}
