using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk;

/// <summary>
/// The user's experiment variants, from the runtime config's "experiments" (name to variant); an
/// experiment not listed is variant 0.
/// </summary>
public class ExperimentManager : MonoBehaviour
{
	public const string kExperiments = "experiments";

	public static ExperimentManager Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public static int GetExperimentVariant(string experiment)
	{
		Dictionary<string, object> variants = SVZRuntime.Values.GetDictionary(kExperiments);
		return variants == null ? 0 : variants.GetOrDefault(experiment, 0);
	}
}
