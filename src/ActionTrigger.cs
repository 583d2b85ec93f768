using UnityEngine;

public class ActionTrigger : MonoBehaviour {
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
	/// This object's name, e.g. Trigger1, picks the step, so renaming it stalls the sequence.
	/// </summary>
	void OnTriggerEnter( Collider _target ){
		Debug.Log( this.name +" -> "+ _target.gameObject.name );
		if( scene != null ){
			scene.GoNextStep( this.name );
		}
	}
}
