/*
 * Keeps one ItemGachaContainer alive across scene loads to carry the selected ItemGachaData from
 * one scene to another.
 */
using UnityEngine;

public class ItemGachaContainer : MonoBehaviour {

	public const string GAMEOBJECT_NAME = "ItemGachaContainer";
	public ItemGachaData selectedItemGachaData;

	private static ItemGachaContainer self = null;

	/// <summary>
	/// The first instance to wake is kept and survives scene loads; any later one destroys its own
	/// GameObject.
	/// </summary>
	private void Awake() {
		if(self == null){
			DontDestroyOnLoad(gameObject);
			self = this;
		}else{
			DestroyObject(gameObject);
		}
	}

	/// <summary>
	/// With no container yet, AddComponent on a new GameObject runs Awake, which registers it and
	/// marks it DontDestroyOnLoad.
	/// </summary>
	public static ItemGachaContainer GetOrCreateInstance(){
		if(self == null){
			var go = new GameObject(){
				name = GAMEOBJECT_NAME
			};
			self = go.AddComponent<ItemGachaContainer>();
			Debug.LogWarning("[ItemGachaContainer] GetOrCreateInstance: created");
		}else{
			Debug.LogWarning("[ItemGachaContainer] GetOrCreateInstance: get");
		}
		return self;
	}

	public static void RemoveInstance(){
		if(self != null && self.gameObject != null){
			DestroyObject(self.gameObject);
			// Clearing self lets the next GetOrCreateInstance build a fresh container.
			self = null;
			Debug.LogWarning("[ItemGachaContainer] RemoveInstance: removed");
		}
	}

}
