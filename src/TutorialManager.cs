/*
 * Advances the user's tutorial step stored in UserData and masks the screen around one target
 * button. StartTutorial asks the gacha screen for the button name and masks it only while the
 * tutorial is unfinished. EndTutorialStateEasy moves the step forward only when the current step
 * matches the one being ended.
 */
using UnityEngine;

/// <summary>
/// チュートリアルの進行 (UserData.tutorial) と、押させるボタンだけを残して画面を覆うマスク。
/// シーンに置かれていなければ GetInstance は null。
/// </summary>
public class TutorialManager : MonoBehaviour
{
	private const string FIRST_TEAM_KEY = "TUTORIAL_FIRST_TEAM";

	/// <summary>
	/// マスクで覆わずに残すもの。
	/// </summary>
	public GameObject maskTarget;

	public static TutorialManager GetInstance()
	{
		// Searched on every call, giving null when no instance is in the scene.
		return FindObjectOfType(typeof(TutorialManager)) as TutorialManager;
	}

	public void MaskScreen(GameObject target, bool isAnimation)
	{
		maskTarget = target;
	}

	/// <summary>
	/// 押させるボタンを指のアイコンで指す。
	/// </summary>
	public void SetPushIcon(GameObject target, bool isAnimation)
	{
	}

	/// <summary>
	/// チュートリアル中なら、今の画面で押させるボタン (ガチャ画面が名前を決める) だけを残して覆い、指す。
	/// </summary>
	public void StartTutorial()
	{
		UserData userData = GameStateManager.UserData.Value;
		string buttonName = GachaScene.getButtonNameForTutorial();
		GameObject target = buttonName != null ? GameObject.Find(buttonName) : null;
		// Nothing is masked without user data, after completion, or when the named button is not
		// found.
		if (userData == null || userData.tutorial == TutorialState.COMPLETION || target == null) {
			return;
		}
		MaskScreen(target, true);
		SetPushIcon(target, true);
	}

	public void ResetMask()
	{
		maskTarget = null;
	}

	/// <summary>
	/// 今の段階が state なら次の段階へ進め、マスクを外す。
	/// </summary>
	public void EndTutorialState(TutorialState state)
	{
		EndTutorialStateEasy(state);
		ResetMask();
	}

	/// <summary>
	/// 今の段階が state なら次の段階へ進める。最後の段階の次は COMPLETION。
	/// </summary>
	public static void EndTutorialStateEasy(TutorialState state)
	{
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null || userData.tutorial != state) {
			return;
		}
		TutorialState next = TutorialState.COMPLETION;
		foreach (TutorialState s in System.Enum.GetValues(typeof(TutorialState))) {
			// A value replaces next when it is above state and next is still COMPLETION or the
			// value is below next. For example, with steps 0, 1, 2 and COMPLETION above them,
			// ending 1 gives 2 and ending 2 gives COMPLETION.
			if (s > state && (next == TutorialState.COMPLETION || s < next)) {
				next = s;
			}
		}
		userData.tutorial = next;
	}

	public static bool IsTutorialStateEasy(TutorialState state)
	{
		UserData userData = GameStateManager.UserData.Value;
		return userData != null && userData.tutorial == state;
	}

	/// <summary>
	/// チーム画面の説明を出す。_isHelp (ヘルプボタンから) なら前に見ていても出す。
	/// </summary>
	public static void TutorialProc_FirstTeam(bool _isHelp)
	{
		// The flag is saved before the dialog opens, so the automatic message appears once; the
		// help path always shows it.
		if (!_isHelp && PlayerPrefs.GetString(FIRST_TEAM_KEY) == "1") {
			return;
		}
		PlayerPrefs.SetString(FIRST_TEAM_KEY, "1");
		DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_TUTORIAL_FIRST_TEAM"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok);
	}
}
