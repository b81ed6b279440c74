using UnityEngine;

/// <summary>
/// Loads the prefabs the scripts name by path; a component type gives that component of the prefab.
/// </summary>
public static class SVAssetManager
{
	public static T Load<T>(string path) where T : Object
	{
		Object asset = Resources.Load(path);
		if (asset == null)
		{
			Debug.LogWarning("SVAssetManager: no asset at " + path);
			return null;
		}
		GameObject go = asset as GameObject;
		if (go != null && typeof(Component).IsAssignableFrom(typeof(T)))
		{
			return go.GetComponent(typeof(T)) as T;
		}
		return asset as T;
	}

	/// <summary>
	/// The two extra arguments (a bundle and its callback in the asset pipeline) are not needed when
	/// every prefab is at hand.
	/// </summary>
	public static T Load<T>(string path, object bundle, object callback) where T : Object
	{
		return Load<T>(path);
	}
}
