/*
 * Chooses which board panels to show when the scene loads, based on whether a TheGame object
 * exists and whether it is in its second half.
 */
using UnityEngine;

public class ScoreBoard : MonoBehaviour {
    private TheGame game;
    public GameObject scoreBoardBack;
    public GameObject briefingBoard;
    public GameObject deckCostBoard;

    public GameObject helpButton;

    public Label board;
    void Awake() {
        game = FindObjectOfType(typeof(TheGame)) as TheGame;
        // With no TheGame object, the score and briefing boards are hidden and only the help
        // button is shown.
        if (!game) {
            scoreBoardBack.active = false;
            briefingBoard.active = false;
            helpButton.active = true;
            board.enabled = false;
            return;
        }

        // The second half shows the stored score as text, such as 2 - 1; otherwise the briefing
        // board is shown instead.
        if (game.is2ndHalf) {
            board.enabled = true;
            board.text = GameResult.playerTeamScore + " - " + GameResult.opposingTeamScore;
            scoreBoardBack.active = true;
            briefingBoard.active = false;
            helpButton.active = false;
        } else {
            board.enabled = false;
            scoreBoardBack.active = false;
            briefingBoard.active = true;
            helpButton.active = false;
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetDeckCost(bool enable)
    {
        deckCostBoard.active = enable;
    }
}
