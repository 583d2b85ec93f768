using UnityEngine;

public class ActionPlayer : MonoBehaviour {
	PlayerGetScene scene = null;
	public void Awake()
	{
	}
	
	// Use this for initialization
	public void Start () {
		scene = FindObjectOfType( typeof( PlayerGetScene ) ) as PlayerGetScene;
	}
	
	// Update is called once per frame
	public void Update () {
	}
	
	/// <summary>
	/// iTween's oncomplete message lands here; this object's name selects the step.
	/// </summary>
	public void OnComplete(){
		if( scene != null ){
			scene.GoNextStep( this.name );
		}
	}
	
}
