// Host side: builds a screen's objects in code as its prefab would hold them, and sends the clicks a person would.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class ScreenBuilder
{
	/// <summary>
	/// A prefab (an asset: its scripts get no messages) holding T. Each unset public field is filled
	/// as the prefab's serialised data would be: a component field with a new child (named after the
	/// field) holding that component, a GameObject field not naming a prefab with an empty child, a
	/// list, array or string with an empty one. setup then sets the prefab's own values.
	/// </summary>
	public static T Prefab<T>(string name, Action<T> setup = null) where T : Component
	{
		GameObject go = Host.CreatePrefab(name);
		T component = go.AddComponent<T>();
		Fill(component);
		if (setup != null)
		{
			setup(component);
		}
		return component;
	}

	/// <summary>
	/// A prefab registered at the path the game loads it from (SVAssetManager, GUIFlowManager's
	/// transitions, SVUIManager.GetCustomDialogPrefab).
	/// </summary>
	public static T Register<T>(string path, Action<T> setup = null) where T : Component
	{
		T prefab = Prefab<T>(path.Substring(path.LastIndexOf('/') + 1), setup);
		Host.RegisterResource(path, prefab.gameObject);
		return prefab;
	}

	/// <summary>
	/// A live screen: the prefab instantiated, so Awake and OnEnable run now and Start on the next frame.
	/// </summary>
	public static T Build<T>(Action<T> setup = null, GameObject parent = null) where T : Component
	{
		GameObject prefab = Prefab<T>(typeof(T).Name, setup).gameObject;
		GameObject go = parent == null ? (GameObject)Object.Instantiate(prefab) : NGUITools.AddChild(parent, prefab);
		go.name = typeof(T).Name;
		return go.GetComponent<T>();
	}

	/// <summary>
	/// A new child of parent holding T, its fields filled as Prefab fills them.
	/// </summary>
	public static T Child<T>(Component parent, string name) where T : Component
	{
		return (T)AddChild(parent.transform, name, typeof(T), 0);
	}

	/// <summary>
	/// A click as NGUI's camera sends it: the OnClick message to the object.
	/// </summary>
	public static void Click(Component target)
	{
		target.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The framework's own popups at the paths the game loads them from: the small generic popup
	/// (with and without buttons), the wait spinner, the generic popup with its button prefab, the rank-up dialog and the two-button dialog.
	/// </summary>
	public static void RegisterPopups()
	{
		Register<PopupInstance>(PopupInstance.SmallGenericPath);
		Register<PopupInstance>(PopupInstance.SmallGenericNoButtonPath, p => p.okButton.gameObject.SetActive(false));
		Register<PopupInstance>(PopupInstance.GenericSpinnerPath, p =>
		{
			p.okButton.gameObject.SetActive(false);
			Child<SpinnerRotate>(p, "spinner");
		});
		SVButtonCallDelegate button = Prefab<SVButtonCallDelegate>("button", b => Child<UILabel>(b, "label"));
		Register<PopUp_GenericScript>(PopUp_GenericScript.PrefabPath, p => p.buttonPrefab = button.gameObject);
		Register<PlayerUpgradePopup>(SVUIManager.CustomDialogFolder + "PlayerUpgradePopup", p => Fill(p.gameObject.AddComponent<PopupInstance>()));
		Register<SVGenericMultifunctionDialog>(SVUIManager.CustomDialogFolder + "SVGenericMultifunctionDialog", d =>
		{
			d.button0Label.transform.SetParent(d.button0.transform, false);
			d.button1Label.transform.SetParent(d.button1.transform, false);
		});
	}

	public static void Fill(Component component)
	{
		Fill(component, 0);
	}

	private static void Fill(Component component, int depth)
	{
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			object value = field.GetValue(component);
			if (field.IsNotSerialized || field.IsInitOnly || (value is Object ? (Object)value != null : value != null))
			{
				continue;
			}
			if (type == typeof(string))
			{
				field.SetValue(component, string.Empty);
			}
			else if (type.IsArray)
			{
				field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
			}
			else if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
			{
				field.SetValue(component, Activator.CreateInstance(type));
			}
			else if (type == typeof(GameObject) && field.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) < 0)
			{
				GameObject child = new GameObject(field.Name);
				child.transform.SetParent(component.transform, false);
				field.SetValue(component, child);
			}
			else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && depth < 4)
			{
				field.SetValue(component, AddChild(component.transform, field.Name, type, depth + 1));
			}
		}
	}

	private static Component AddChild(Transform parent, string name, Type type, int depth)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent, false);
		Component added = type == typeof(Transform) ? child.transform : child.AddComponent(type);
		if (type.Assembly == typeof(UIScreenScript).Assembly)
		{
			Fill(added, depth);
		}
		return added;
	}
}
