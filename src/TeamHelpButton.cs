using UnityEngine;

public class TeamHelpButton : MonoBehaviour
{
	void Start (){
	}
	
	// Update is called once per frame
	void Update (){
	}
	
	public void buttonPushed () {
		// Passing true starts the team tutorial from the help button.
		TutorialManager.TutorialProc_FirstTeam(true);
	}
}
