/*
 * Gives one shared T. The first access finds an existing T, or creates one on a persistent
 * GameObject named after the type.
 */
using UnityEngine;

/// <summary>
/// シーンに一つの T。無ければシーンをまたいで残る GameObject に作る。
/// </summary>
public static class MonoSingleton<T> where T : MonoBehaviour
{
	private static T instance;

	public static T Instance {
		get {
			// Unity's null test also treats a destroyed instance as null, so the instance is found
			// or created again.
			if (instance == null) {
				instance = Object.FindObjectOfType(typeof(T)) as T;
			}
			if (instance == null) {
				GameObject go = new GameObject(typeof(T).Name);
				Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<T>();
			}
			return instance;
		}
	}
}
