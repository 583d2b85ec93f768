// Stand-in for the Flurry analytics binding (the analytics service cannot be had here): one instance
// that lives across scenes, found by MonoSingleton<Flurry> too; each event is written to the log
// instead of being sent.
using UnityEngine;

namespace Analytics
{
	public class Flurry : MonoBehaviour
	{
		static Flurry instance;

		public static Flurry Instance
		{
			get {
				if (instance == null) instance = Object.FindObjectOfType<Flurry>();
				if (instance == null) {
					var go = new GameObject("Flurry");
					Object.DontDestroyOnLoad(go);
					instance = go.AddComponent<Flurry>();
				}
				return instance;
			}
		}

		public void LogEvent(string eventName, string parameterKey, string parameterValue)
		{
			Debug.Log("[Flurry] " + eventName + " " + parameterKey + "=" + parameterValue);
		}
	}
}
