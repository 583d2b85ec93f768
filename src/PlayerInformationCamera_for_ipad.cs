/*
 * Empty Unity behaviour whose Awake, Start and Update hooks do nothing.
 */
using UnityEngine;

public class PlayerInformationCamera_for_ipad : MonoBehaviour {

	void Awake() { }


    void Start() { }

	void Update() { }
}
