/*
 * Holds the match state in static fields so that it persists across scene loads, and provides
 * helpers that read this state after a match. ResetThemAll clears the state before a match.
 * ScoreChecksum only passes when each score increment was paired with a PlayerGoal or OpposingGoal
 * call. GetResult and IsLeagueRankUp compare the stored values, and ReportLevelUp turns the old
 * and new user and footballer data into a level-up report.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameResult : MonoBehaviour
{
    #region GameSetting. Stored in Pause class.
    public static string opponentName;
    public static int opponentEmblemID;
	/// <summary>
	/// Sized for 16 squad slots. ResetThemAll replaces these arrays rather than clearing them.
	/// </summary>
	public static string[] playerTeamMembers = new string[16];
	public static float[] playerTeamRatings = new float[16];

    public static int playerTeamScoreHalf;
    public static int opposingTeamScoreHalf;
    public static int playerTeamScore;
    public static int opposingTeamScore;
    public static int playerTeamScoreInCutScenes;
    public static int opposingTeamScoreInCutScenes;

    /// <summary>
    /// Fixed at five finish-pattern slots per half.
    /// </summary>
    public static FinishPattern[] FirstHalfResults = new FinishPattern[5];
    public static FinishPattern[] SecondHalfResults = new FinishPattern[5];

    /// <summary>
    /// Ten slots each for scorer names and scoring times.
    /// </summary>
    public static string[] playerTeamsScoreres = new string[10];
    public static string[] opposingTeamsScoreres = new string[10];
    public static int[] playerTeamScoredTime = new int[10];
    public static int[] opposingTeamScoredTime = new int[10];

    public static long user_scorer_footballer_id;
    public static string user_scorer_footballer_name;
    public static long opponent_scorer_footballer_id;
    public static string opponent_scorer_footballer_name;

    public static List<long> playerTeamsScoreresList = new List<long>();
    public static List<long> opposingTeamsScoreresList = new List<long>();

    public enum Result
    {
        NULL,
        WIN,
        Draw,
        Loss,
    }
    public static UserData						oldUserData					= null;
    public static UserData						newUserData					= null;
    public static Dictionary<long, OwnedFootballerData>	oldOwnedFootballerData		= null;
    public static Dictionary<long, OwnedFootballerData>	newOwnedFootballerData		= null;
    public static bool							getNewFormation				= false;
    public static int							newFormationId				= 0;
    public static Result						result						= Result.NULL;

    public static bool isGameFinished = false;
    public static bool isVictory = false;
    public static bool isCupNotOpen = false;

	/// <summary>
	/// Alphabet for the goal checksum, where a character's position in this string encodes a goal
	/// count.
	/// </summary>
	static private string randomText = "EAKBCPSDTFUNMGYHZIJLOQRVWX1234567890";
    /// <summary>
    /// One random character is appended for each goal, so only the length of this string is ever
    /// used.
    /// </summary>
    static private string playerFraction = string.Empty;
    static private string opposingFraction = string.Empty;
    /// <summary>
    /// Both characters start as the first character of randomText, which is index 0 and so means
    /// zero goals for each side.
    /// </summary>
    static private string checksum = "EE";

	#endregion // GameSetting 

	/// <summary>
	/// Leaves opponentName, opponentEmblemID, newFormationId and the scorer names as they are. The
	/// footballer dictionaries become empty rather than null, while the user data becomes null.
	/// </summary>
	public static void ResetThemAll()
	{
		playerTeamMembers	= new string[16];
		playerTeamRatings	= new float[16];

		playerTeamScoreHalf		= 0;
		opposingTeamScoreHalf	= 0;
		playerTeamScore			= 0;
		opposingTeamScore		= 0;
		playerTeamScoreInCutScenes		= 0;
		opposingTeamScoreInCutScenes	= 0;

		FirstHalfResults	= new FinishPattern[5];
		SecondHalfResults	= new FinishPattern[5];

		playerTeamsScoreres	 = new string[10];
		opposingTeamsScoreres= new string[10];
		playerTeamScoredTime = new int[10];
		opposingTeamScoredTime = new int[10];

		user_scorer_footballer_id	= 0;
		opponent_scorer_footballer_id = 0;
		playerTeamsScoreresList.Clear();
		opposingTeamsScoreresList.Clear();

		result = Result.NULL;

		getNewFormation				= false;
		oldUserData					= null;
		newUserData					= null;
		oldOwnedFootballerData		= new Dictionary<long, OwnedFootballerData>();
		newOwnedFootballerData		= new Dictionary<long, OwnedFootballerData>();

		isGameFinished = false;
		isVictory = false;
		isCupNotOpen = false;

		playerFraction = string.Empty;
		opposingFraction = string.Empty;
        checksum = "EE";
	}

	public static GameResult.Result GetResult()
	{
		if( GameResult.playerTeamScore > GameResult.opposingTeamScore )
		{
			return Result.WIN;
		}
		else if( GameResult.playerTeamScore == GameResult.opposingTeamScore )
		{
			return Result.Draw;
		}
		else if( GameResult.playerTeamScore < GameResult.opposingTeamScore )
		{
			return Result.Loss;
		}

		return Result.NULL;
	}


	/// <summary>
	/// フィニッシュパターンを破棄する。 <br />
	/// </summary>
	public static bool DestroyFinishPatternObjects()
	{
		// Finds every active FinishPattern in the scene and destroys its whole GameObject. Unity
		// carries out the destruction at the end of the frame.
		FinishPattern[] patterns = GameObject.FindObjectsOfType(typeof(FinishPattern)) as FinishPattern[];

		foreach (FinishPattern pattern in patterns)
		{
			Destroy(pattern.gameObject);
		}

		return true;
	}

	/// <summary>
	/// モーションの破棄
	/// </summary>
	public static void DestroyMotion()
	{
		PlayerAvatar.AvatarController.DestroyMotion();
	}


	/// <summary>
	/// レベルアップ時の画面表示
	/// </summary>
	/// <param name="callback">終了時のコールバック</param>
	public static void ReportLevelUp(CallbackReportLevelUp callback = null)
	{
		LevelUpReportList list = new LevelUpReportList();
		// When the cup is not open, the list stays empty, but StartReport still runs, so the
		// callback and the tutorial step below still happen.
		if(!isCupNotOpen)
		{
			if( getNewFormation )
			{
				list.Add( LevelUpReportData.CreateFormationGet(newFormationId) );
			}
			list.AutoAddLeagueUp(oldUserData, newUserData);
			list.AutoAddClubLevelUp(oldUserData, newUserData);
			list.AutoAddHomeTownStadiumLevelUp(oldUserData, newUserData);
			list.AutoAddFootballerLevelUp(
				oldOwnedFootballerData,
				newOwnedFootballerData
				);
		}

		list.StartReport(delegate()
		{
			// The caller's callback runs before the scene-specific step below.
			if(callback!=null)
			{
				callback();
			}

			switch (Application.loadedLevelName)
			{
			case "League":
				break;
			case "Training":
				//トレーニングチュートレリアル
				TutorialManager.EndTutorialStateEasy(TutorialState.TRAINING_MATCH_PUSH_BUTTON_START);
				break;
			case "RepresentationGame":
				break;
			default:
				break;
			}
		}
		);
	}

	/// <summary>
	/// リーグランクアップたかどうか判定する
	/// </summary>
	/// <returns> <br />
	/// リーグランクアップしただったらtrue <br />
	/// リーグランクアップしたじゃなかったらfalse
	/// </returns>
	public static bool IsLeagueRankUp()
	{
		if (oldUserData == null || newUserData == null)
		{
			return false;
		}
		// Any differing league_id returns true, since the direction of the change is not checked.
		return (oldUserData.league_id != newUserData.league_id);
	}


	public delegate void CallbackReportLevelUp();

    public static void PlayerGoal()
    {
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // length minus 2. The character itself is never read back; only the fraction's length is.
        playerFraction += randomText[UnityEngine.Random.Range(1, randomText.Length) - 1];
        // Example: after the first player goal, the first checksum character moves from index 0 to
        // index 1 of randomText, so GetPlayerScoreB returns 1.
        int nextIndex = randomText.IndexOf(checksum[0]) + 1;
        checksum = string.Format("{0}{1}", randomText[nextIndex], checksum[1]);
    }

    public static void OpposingGoal()
    {
        opposingFraction += randomText[UnityEngine.Random.Range(1, randomText.Length) - 1];
        // Same step as in PlayerGoal, applied to the second character while the first stays
        // unchanged.
        int nextIndex = randomText.IndexOf(checksum[1]) + 1;
        checksum = string.Format("{0}{1}", checksum[0], randomText[nextIndex]);
    }

    /// <summary>
    /// Passes only when the stored score, the fraction length and the checksum index agree for both
    /// teams. A score changed without calling PlayerGoal or OpposingGoal fails the check.
    /// </summary>
    public static bool ScoreChecksum()
    {
        if (playerTeamScore == playerFraction.Length
        && opposingTeamScore == opposingFraction.Length
        && playerTeamScore == GetPlayerScoreB()
        && opposingTeamScore == GetOpposingScoreB()
        && playerFraction.Length == GetPlayerScoreB()
        && opposingFraction.Length == GetOpposingScoreB())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The A scores come from fraction lengths and the B scores from checksum positions, and
    /// ScoreChecksum requires both to equal the stored scores.
    /// </summary>
    public static int GetPlayerScoreA()
    {
        return playerFraction.Length;
    }
    public static int GetOpposingScoreA()
    {
        return opposingFraction.Length;
    }
    public static int GetPlayerScoreB()
    {
        return randomText.IndexOf(checksum[0]);
    }
    public static int GetOpposingScoreB()
    {
        return randomText.IndexOf(checksum[1]);
    }
}
