// The engine stand-in's player loop (Unity itself cannot be had here). The host and the tests call
// Step to run frames: Start what is new, Update, coroutines, tweens and trigger checks, then destroy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		internal static bool buildingAsset;

		/// <summary>Scene builders by scene name, registered by the host: what the scene file holds in Unity.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		/// <summary>Work run once a frame after the coroutines (tweens, trigger checks).</summary>
		public static event Action FrameTasks;

		public static int FrameCount { get; private set; }

		/// <summary>Every live GameObject in the scene, in creation order.</summary>
		public static IEnumerable<GameObject> SceneObjects { get { return Objects.Where(g => g && !g.isAsset).ToArray(); } }

		/// <summary>Builds a prefab: a GameObject outside the scene whose scripts wake only in its copies.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			buildingAsset = true;
			try {
				var go = new GameObject(name, true);
				build(go);
				return go;
			}
			finally {
				buildingAsset = false;
			}
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) StepOne();
		}

		internal static bool InFrame;

		static void StepOne()
		{
			InFrame = true;
			foreach (MonoBehaviour mb in Live()) {
				if (!mb.started && mb.awoken && Runs(mb)) {
					mb.started = true;
					mb.CallByName("Start");
				}
			}
			foreach (MonoBehaviour mb in Live()) if (mb.started && Runs(mb)) mb.CallByName("Update");
			foreach (MonoBehaviour mb in Live()) mb.StepCoroutines();
			FrameTasks?.Invoke();
			FlushDestroy();
			Time.time += Time.deltaTime;
			FrameCount++;
			InFrame = false;
			if (Application.pendingLevel != null) Application.DoLoad();
		}

		static bool Runs(MonoBehaviour mb) { return mb && mb.enabled && mb.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Live()
		{
			return SceneObjects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) {
				mb.awoken = true;
				mb.CallByName("Awake");
			}
			if (mb && mb.enabled && mb.gameObject.activeInHierarchy) mb.CallByName("OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.components.ToArray()) {
				if (!(c is MonoBehaviour mb) || !mb) continue;
				if (nowActive) Wake(mb);
				else {
					mb.coroutines.Clear(); // deactivating the object stops its scripts' coroutines
					if (mb.awoken && mb.enabled) mb.SetEnabledState(false);
				}
			}
			foreach (Transform child in go.transform.Children.ToArray()) {
				if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
			}
		}

		internal static void ScheduleDestroy(Object obj)
		{
			if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		static void FlushDestroy()
		{
			while (toDestroy.Count > 0) {
				Object obj = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go) {
				go.SetActive(false); // the whole tree gets OnDisable while every part still lives, as in Unity
				foreach (Transform child in go.transform.Children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.transform.parent?.Children.Remove(go.transform);
				go.destroyed = true;
				Objects.Remove(go);
				return;
			}
			var comp = obj as Component;
			if (comp == null) {
				obj.destroyed = true;
				return;
			}
			if (comp is MonoBehaviour mb) {
				if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) mb.CallByName("OnDisable");
				if (mb.awoken) mb.CallByName("OnDestroy");
				mb.coroutines.Clear();
			}
			comp.destroyed = true;
		}

		/// <summary>Destroys every scene object but those kept by DontDestroyOnLoad (LoadLevel's first half).</summary>
		internal static void ClearScene(bool all)
		{
			foreach (GameObject go in Objects.ToArray()) {
				if (go && go.transform.parent == null && !go.isAsset && (all || !go.keepOnLoad)) DestroyNow(go);
			}
			toDestroy.Clear();
		}

		/// <summary>Empties the engine between test runs.</summary>
		public static void Reset()
		{
			ClearScene(true);
			FrameTasks = null;
			Application.pendingLevel = null;
			Application.loadedLevelName = null;
			Time.time = 0;
			FrameCount = 0;
		}

		/// <summary>Instantiate: copies a hierarchy and points the copies' references inside it at the copies.</summary>
		internal static GameObject Clone(GameObject source)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (Object o in map.Values) {
				foreach (var f in Object.AllFields(o.GetType())) {
					object v = f.GetValue(o);
					if (v is Object ov && map.TryGetValue(ov, out Object mapped)) f.SetValue(o, mapped);
					else if (v is Object[] arr && arr.Any(a => a != null && map.ContainsKey(a))) {
						var arrCopy = (Object[])arr.Clone();
						for (int i = 0; i < arrCopy.Length; i++)
							if (arrCopy[i] != null && map.TryGetValue(arrCopy[i], out Object m)) arrCopy[i] = m;
						f.SetValue(o, arrCopy);
					}
				}
			}
			if (copy.activeInHierarchy) foreach (GameObject g in map.Values.OfType<GameObject>().ToArray()) {
				if (g.activeInHierarchy) foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) Wake(mb);
			}
			return copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, false);
			go.SetActive(source.activeSelf);
			map[source] = go;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.rotation = source.transform.rotation;
			map[source.transform] = go.transform;
			foreach (Component c in source.components) {
				if (c is Transform || !c) continue;
				var cc = (Component)c.CloneShallow();
				if (cc is MonoBehaviour mb) {
					mb.awoken = mb.started = false;
					mb.coroutines = new List<Coroutine>();
				}
				go.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.Children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}
	}
}
