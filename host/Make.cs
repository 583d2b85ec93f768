using System;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// What the scene builders put together, as a scene file holds it: objects under a parent, labels,
	/// buttons, panels, list rows and lists.
	/// </summary>
	public static class Make
	{
		/// <summary>A new object under parent, or at the root when parent is null.</summary>
		public static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			return go;
		}

		public static Label Label(GameObject parent, string name)
		{
			return Child(parent, name).AddComponent<Label>();
		}

		/// <summary>A button on go with that text; a tap calls method on script.</summary>
		public static T Button<T>(GameObject go, string text, MonoBehaviour script, string method) where T : UIButton
		{
			T button = go.AddComponent<T>();
			button.Text = text;
			button.scriptWithMethodToInvoke = script;
			button.methodToInvoke = method;
			return button;
		}

		/// <summary>A new object under parent (or at the root) holding a LabelButton.</summary>
		public static LabelButton Button(GameObject parent, string name, string text, MonoBehaviour script, string method)
		{
			return Button<LabelButton>(Child(parent, name), text, script, method);
		}

		/// <summary>A panel that the UIPanelManager above it brings in by index.</summary>
		public static GameObject Panel(GameObject parent, string name, int index)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<UIPanel>().index = index;
			return go;
		}

		/// <summary>A list row prefab holding a label with that text.</summary>
		public static GameObject LabelRow(string name, string text = "")
		{
			return Engine.Prefab(name, go => {
				go.AddComponent<UIListItem>();
				go.AddComponent<Label>().text = text;
			});
		}

		/// <summary>Adds a script with its fields set before it wakes, as a scene file gives them.</summary>
		public static T Add<T>(GameObject go, Action<T> set) where T : Component
		{
			bool active = go.activeSelf;
			go.SetActive(false);
			T c = go.AddComponent<T>();
			set(c);
			go.SetActive(active);
			return c;
		}

		/// <summary>A scroll list with its generator, whose fields are set before it wakes.</summary>
		public static T List<T>(GameObject parent, string name, GameObject rowPrefab, Action<T> set = null) where T : ListGenerator
		{
			GameObject go = Child(parent, name);
			var list = go.AddComponent<UIScrollList>();
			return Add<T>(go, g => {
				g.list = list;
				g.listItemPrefab = rowPrefab;
				if (set != null) set(g);
			});
		}
	}
}
