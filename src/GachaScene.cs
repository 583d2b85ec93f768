/*
 * Runs the gacha draw screen as a panel-driven MonoBehaviour. Awake loads the gacha data tables,
 * wires up the candidate, gachapon, result and history panels, and asks the messenger for play
 * histories; the category panel opens only once they arrive. Picking a category opens the
 * candidate panel. Starting a draw checks and deducts the price from cached balances, sends the
 * play request, shows the animation, and then writes the balances back to the user data before the
 * result panel and dialog appear. Most button handlers share the isPushButton flag so that only
 * one action runs at a time. Results of an eleven draw wait in a static queue and are shown one at
 * a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PlayerAvatar;
using Network;
using Analytics;

public class GachaScene : MonoBehaviour
{
	//********************************************************************************
	public enum Category
	{
		/// <summary>
		/// These values are compared with category_id from data.
		/// </summary>
		NONE =		0,
		FRIEND =	1,
		PREMIUM =	2,
		ELEVEN =	3,
		OLYMPIC =	4,
		BRONZE =	100,
		/// <summary>
		/// The values are not contiguous. consumePoint charges FRIEND in friend points, PREMIUM,
		/// ELEVEN and OLYMPIC in BFB points, SILVER in club money, and BRONZE, GOLD and CAMPAIGN in
		/// held items.
		/// </summary>
		SILVER =	104,
		GOLD =		102,
		CAMPAIGN =	200,
	}
	//********************************************************************************

	//********************************************************************************
	public class ElevenResultData
	{
		/// <summary>
		/// One queued result of an eleven draw. GachaElevelAcquisition reads it from the front of
		/// ElevenResultDataList. SelectedPlayerNo indexes the list built by
		/// GachaDataManager.MakeList2, and gacha_result is cast to MessagePlayGacha.Status.
		/// </summary>
		public int newLevel;
		public int oldLevel;
		public int maxLevel;
		public int SelectedPlayerNo;
		public int gacha_result;
	}
	//********************************************************************************

	public const int		ORDER_COUNT				= 2;
	/// <summary>
	/// Indexes into the ORDER_COUNT-sized display arrays below, passed as the order argument of
	/// setPlayerDisplayInfo.
	/// </summary>
	public const int		ORDER_ONE				= 0;
	public const int		ORDER_TWO				= 1;

	public const int		TUTO_GACHA_GROUP_ID		= 3;
	public const int		HIDE_IN_TUTO_GROUP_ID	= 2;

	/// <summary>
	/// One slot per display order. Scene-assigned arrays take the place of these initial ones, so
	/// their lengths must still cover every order used.
	/// </summary>
	public Label[]			mPlayerNames			= new Label[ORDER_COUNT];
	public Label[]			mPlayerPresents			= new Label[ORDER_COUNT];
	public Label[]			mPlayerYears			= new Label[ORDER_COUNT];
	public GameObject[]		mRaritys				= new GameObject[ORDER_COUNT];
	public GameObject[]		mRarityStars			= new GameObject[ORDER_COUNT];
	/// <summary>
	/// Horizontal step, in local units, between star clones. Clone i is shifted by mRarityStarWidth
	/// * i from the template star's position.
	/// </summary>
	public int				mRarityStarWidth		= 30;
	public Renderer[]		mPositionIcons			= new Renderer[ORDER_COUNT];

	public Renderer[]		mFlagIcons				= new Renderer[ORDER_COUNT];
	/// <summary>
	/// Indexed by position_id - 1, clamped to 0..3 in setPlayerDisplayInfo.
	/// </summary>
	public Texture2D[]		mPositionIconResources	= new Texture2D[4];

	public enum LIST_TYPE
	{
		NONE =		0,
		RARITY,
		POSITION,
		LEVEL,
	}

	// パネル種別
	private enum Panel
	{
		/// <summary>
		/// Each value is the index passed to mPanelManager.BringIn and compared with
		/// CurrentPanel.index.
		/// </summary>
		BOOT =		0,
		CATEGORY =	1,
		CANDIDATE =	2,
		GACHAPON =	3,
		FRESULT =	4,
		HISTORY =	5,
	}

	// ガチャ一度の料金
	public const int BFB_GACHA_BONUS_TYPE_ONCE = 0;	// ０回無料

	// ガチャ一日の料金
	public const int BFB_GACHA_BONUS_TYPE_DAILY = 1; // 一日一回無料

	// ガチャ一度の料金
	public const int GAME_POINT_GACHA_BONUS_TYPE_ONCE = 0;	// ０回無料

	// ガチャ一日の料金
	public const int GAME_POINT_GACHA_BONUS_TYPE_DAILY = 1; // 一日一回無料


	// 戻った時にいる場所
	private const GameScene SCENE_BY_FRIEND_POINT = GameScene.Friends;
	/// <summary>
	/// Copied into mNextScene when a balance check fails. In this class mNextScene is only written
	/// to the log.
	/// </summary>
	private const GameScene SCENE_BY_BFB_POINT = GameScene.Barcode;

	// エラー コード
	private enum ErrorCode
	{
		/// <summary>
		/// The check methods set this. consumePoint reports success only when it is still NONE
		/// after the checks.
		/// </summary>
		NONE =			0,
		FRIEND_POINT,
		BFB_POINT,
		GACHA_TICKET,
		CLUB_MONEY
	}


	public UIPanelManager	mPanelManager;
	private GachaCandidatePanel	mGachaCandidatePanel;
	private GachaGachaponPanel	mGachaGachaponPanel;
	private GachaResultPanel	mGachaResultPanel;
	private GachaHistoryPanel	mGachaHistoryPanel;
	private GachaMessenger		mGachaMessenger;

	/// <summary>
	/// Set when a category banner is chosen, then read by the start, cost and result paths. It is
	/// null until the first choice, so those paths must run after a category is entered.
	/// </summary>
	private GachaGroupData		selectedGachaGroupData;

	/// <summary>
	/// Star clones created by setPlayerDisplayInfo. The next call destroys all of them before
	/// building new ones.
	/// </summary>
	private List<GameObject>	mRarityStarList;
	/// <summary>
	/// Reset to false whenever the gachapon panel is set up. onCLick_ToResult sets it, so the
	/// result panel is entered at most once per draw.
	/// </summary>
	private bool				mIsGachaponCompleted;
	
	// 売買ポイント
	private int					mFrirndPoint;
	private int					mBfbPoint;
	private long                mClubMoney;
	/// <summary>
	/// Item and count to deduct for ticket-priced draws, recorded by checkTicket and applied by
	/// updateUserData. consumePoint resets them to -1 and 0, which means nothing to deduct.
	/// </summary>
	private int					mUseItemID;
	private int					mUseItemNum;

	private ErrorCode			mErrorCode;
	private string				mErrorMessage;

	/// <summary>
	/// NONE means no result to report, and showResultDialog then shows nothing.
	/// </summary>
	private MessagePlayGacha.Status	mResultCode;
	private string				mResultMessage;

	private GameScene			mNextScene;
	/// <summary>
	/// Set when BFB points are short. The next showErrorDialog then offers the point shop, and it
	/// clears the flag when it does so.
	/// </summary>
	private bool				isJumpShop = false;

	// 押下フラグ
	public bool isPushButton;

	// Button アセット
	public UIButton			buttonHistory;
	public UIButton			buttonGacha;

	// フェイスブック メッセージ
	private string fbMessage					 = string.Empty;
	
	// マイゴールドガチャ詳細ダイアログ判断（true：ダイアログ表示〈済み〉／false：未表示）
	private bool isMyGoldGachaPopUp = false;
	// マイゴールドガチャのプレイで、レベルMAX到達メッセージ判断（true：表示する／false：表示しない）
	public bool isUseMyGoldGacha = false;	
	// レベルMAX到達メッセージの表示判断（true：表示する／false：表示しない）
	public bool isLvUpPresentOkMessage = false;

	// チュートリアル2メソッド呼び出し用
	private Tutorial2Scene objectT2scene;

	public LabelButton		nextButtonGacha;
	public LabelButton		backButtonGacha;
	public	GameObject		screenMask;

	// ********** 共通文字列 **********
	public static string GACHA_LABEL_UNIT_FRIEND_POINT				= "C_GACHA_LABEL_UNIT_FRIEND_POINT";
	/// <summary>
	/// These hold text ids, not display text. Callers pass them through TextDataManager.Change, and
	/// some of them are also used as format strings.
	/// </summary>
	public static string GACHA_LABEL_UNIT_CLUB_MONEY_INIT			= "C_GACHA_LABEL_UNIT_CLUB_MONEY_INIT";
	public static string GACHA_LABEL_UNIT_CLUB_MONEY				= "C_GACHA_LABEL_UNIT_CLUB_MONEY";
	public static string GACHA_LABEL_1TIME_FREE						= "C_GACHA_LABEL_1TIME_FREE";
	public static string GACHA_LABEL_UNIT_BFB_POINT					= "C_GACHA_LABEL_UNIT_BFB_POINT";
	public static string GACHA_LABEL_UNIT_1ST_BFB_POINT				= "C_GACHA_LABEL_UNIT_1ST_BFB_POINT2";
	public static string GACHA_LABEL_UNIT_2ND_BFB_POINT				= "C_GACHA_LABEL_UNIT_2ND_BFB_POINT2";
	public static string GACHA_LABEL_UNIT_1ST_BFB_POINT_CAMPAIGN	= "C_GACHA_LABEL_UNIT_1ST_BFB_POINT_CAMPAIGN";
	public static string GACHA_LABEL_UNIT_2ND_BFB_POINT_CAMPAIGN	= "C_GACHA_LABEL_UNIT_2ND_BFB_POINT_CAMPAIGN";
	public static string GACHA_LABEL_GACHA_TICKET					= "C_GACHA_LABEL_GACHA_TICKET";
	public static string GACHA_LABEL_START_FRIEND_POINT				= "C_GACHA_LABEL_START_FRIEND_POINT";
	public static string GACHA_LABEL_START_FRIEND_POINT_FREE		= "C_GACHA_LABEL_START_FRIEND_POINT_FREE";
	public static string GACHA_LABEL_START_BFB_POINT				= "C_GACHA_LABEL_START_BFB_POINT";
	public static string GACHA_LABEL_START_GACHA_TICKET				= "C_GACHA_LABEL_START_GACHA_TICKET";
	public static string GACHA_LABEL_START_CLUB_MONEY				= "C_GACHA_LABEL_START_CLUB_MONEY";
	public static string GACHA_LABEL_RESULT_ELEVEN					= "C_GACHA_LABEL_RESULT_ELEVEN";
	public static string GACHA_LABEL_CAND_CAPTION					= "C_GACHA_LABEL_CAND_CAPTION";
	public static string GACHA_LABEL_CAND_ATTENTION					= "C_GACHA_LABEL_CAND_ATTENTION";
	public static string GACHA_LABEL_REST							= "C_GACHA_LABEL_REST";
	public static string GACHA_LABEL_GOLD_REST						= "C_GACHA_LABEL_GOLD_REST";
	public static string GACHA_LABEL_RESULT_FRIEND_POINT			= "C_GACHA_LABEL_RESULT_FRIEND_POINT";
	public static string GACHA_LABEL_RESULT_FRIEND_POINT_FREE		= "C_GACHA_LABEL_RESULT_FRIEND_POINT_FREE";
	public static string GACHA_LABEL_RESULT_BFB_POINT				= "C_GACHA_LABEL_RESULT_BFB_POINT";
	public static string GACHA_LABEL_RESULT_GACHA_TICKET			= "C_GACHA_LABEL_RESULT_GACHA_TICKET";
	public static string GACHA_LABEL_RESULT_CLUB_MONEY				= "C_GACHA_LABEL_RESULT_CLUB_MONEY";
	public static string GACHA_MESSAGE_LESS_FRIEND_POINT			= "C_GACHA_MESSAGE_LESS_FRIEND_POINT";
	public static string GACHA_MESSAGE_LESS_BFB_POINT				= "C_GACHA_MESSAGE_LESS_BFB_POINT";
	public static string GACHA_MESSAGE_LESS_GACHA_TICKET			= "C_GACHA_MESSAGE_LESS_GACHA_TICKET";
	public static string C_GACHA_MESSAGE_LESS_CLUB_MONEY 			= "C_GACHA_MESSAGE_LESS_CLUB_MONEY";
	public static string GACHA_MESSAGE_JOINED_TEAM					= "C_GACHA_MESSAGE_JOINED_TEAM";
	public static string GACHA_MESSAGE_EXCHANGED_MONEY				= "C_GACHA_MESSAGE_EXCHANGED_MONEY_BOX";
	public static string GACHA_MESSAGE_EXCHANGED_MONEY2				= "C_GACHA_MESSAGE_EXCHANGED_MONEY2";
	public static string GACHA_MESSAGE_SEND_TO_BOX					= "C_GACHA_MESSAGE_SEND_TO_BOX";
	public static string GACHA_MESSAGE_SAME_AND_SEND_TO_BOX			= "NX_GACHA_MESSAGE_SAME_AND_SEND_TO_BOX";
	public static string GACHA_MESSAGE_LEVEL_UP						= "C_GACHA_MESSAGE_LEVEL_UP";
	public static string GACHA_MESSAGE_LEVEL_UP_MY_GOLD_GACHA		= "C_GACHA_MESSAGE_LEVEL_UP_MY_GOLD_GACHA";
	public static string GACHA_MESSAGE_START_FRIEND_POINT_FREE		= "C_GACHA_MESSAGE_START_FRIEND_POINT_FREE";

	//********************************************************************************
	// ブロンズガチャチケットのアイテムID
	public static string BRONZE_GACHA_TICKET_ITEM_ID = "BRONZE_TICKET_ITEM_ID";
	
	// シルバーガチャチケットのアイテムID
	public static string SILVER_GACHA_TICKET_ITEM_ID = "SILVER_TICKET_ITEM_ID";

	// ゴールドガチャチケットのアイテムID
	public static string GOLD_GACHA_TICKET_ITEM_ID = "GOLD_TICKET_ITEM_ID";
	// マイゴールドガチャチケットのアイテムID
	public static string MY_GOLD_GACHA_TICKET_ITEM_ID = "MY_GOLD_TICKET_ITEM_ID";
	//********************************************************************************

	//********************************************************************************
	// タップSE
	public static string	SE_CLICK_BANNER =		LabelButton.DEFAULT_SE_CLICK;
	public static string	SE_SELECT_PLAYER =		LabelButton.DEFAULT_SE_CLICK;
	//********************************************************************************

	//********************************************************************************
	public static List<ElevenResultData> ElevenResultDataList = new List<ElevenResultData>();
	//********************************************************************************
	
	//********************************************************************************
	// チュートリアル
	public static string	TUTO_BUTTON_PLAY = "Button_Start";

	/// <summary>
	/// Static, so it is shared with any reader of getButtonNameForTutorial regardless of instance.
	/// Awake clears it and _enterCandidatePanel sets it to TUTO_BUTTON_PLAY.
	/// </summary>
	private static string sButtonNameForTutorial = null;
	//********************************************************************************

	//********************************************************************************
	public delegate void ReloadGachaListHandler();
	/// <summary>
	/// Raised with no arguments whenever the category panel is brought back, so subscribers can
	/// rebuild the banner list.
	/// </summary>
	public event ReloadGachaListHandler reloadGachaListHandler;

	public delegate void UpdateGachaListItemHandler(GachaScene gachaScene);
	/// <summary>
	/// Raised right after reloadGachaListHandler, passing this scene so subscribers can query
	/// prices and remaining counts.
	/// </summary>
	public event UpdateGachaListItemHandler updateGachaListItemHandler;

	/// <summary>
	/// The amount the last successful balance or ticket check charged. It is left unchanged when a
	/// check fails.
	/// </summary>
	public int requestCost;
	/// <summary>
	/// Index of the player shown for the current eleven result. It is copied from the queue entry
	/// and used as selectedPlayerNo on the result panel.
	/// </summary>
	public int ResultElevenPlayerNo;

	//********************************************************************************
	// キャンペーンガチャ 詳細表記フラグ
	private bool m_isExLevelUp = false;
	/// <summary>
	/// Set when a LEVEL_UP result reaches or passes max_level. Nothing in this class reads it.
	/// </summary>
	private bool m_isMaxLevel = false;

	public void Awake()
	{
		Debug.Log("GachaScene#Awake()");
		// Blocks every guarded button handler until Start clears it, so taps during scene setup
		// are ignored.
		isPushButton = true;
		CameraUtility.setupCamera();

		// Each table is loaded only when it is empty, so data left by an earlier scene is reused.
		// OnDestroy resets only the GachaData and GachaGroupData tables.
		if (DataBase.ManagerBase<ItemGachaDataManager, ItemGachaData>.Count <= 0)
		{
			DataBase.ManagerBase<ItemGachaDataManager, ItemGachaData>.Instance.Load();
		}
		if (DataBase.ManagerBase<ItemGachaRewardDataManager, ItemGachaRewardData>.Count <= 0)
		{
			DataBase.ManagerBase<ItemGachaRewardDataManager, ItemGachaRewardData>.Instance.Load();
		}
		if (DataBase.ManagerBase<ItemGachaRewardPackageDataManager, ItemGachaRewardPackageData>.Count <= 0)
		{
			DataBase.ManagerBase<ItemGachaRewardPackageDataManager, ItemGachaRewardPackageData>.Instance.Load();
		}

		if (DataBase.ManagerBase<GachaDataManager, GachaData>.Count <= 0)
		{
			DataBase.ManagerBase<GachaDataManager, GachaData>.Instance.Load();
		}
		if (DataBase.ManagerBase<GachaGroupDataManager, GachaGroupData>.Count <= 0)
		{
			DataBase.ManagerBase<GachaGroupDataManager, GachaGroupData>.Instance.Load();
		}

		// ゲーム内の情報を取得
		getUserData();
		// 候補者パネル
		this.mGachaCandidatePanel = (GachaCandidatePanel)GetComponent(typeof(GachaCandidatePanel));
		// The panels are looked up on this same GameObject, and each receives this scene so it can
		// call back into it.
		this.mGachaCandidatePanel.initialize(this);

		// ガチャ演出パネル
		this.mGachaGachaponPanel = (GachaGachaponPanel)GetComponent(typeof(GachaGachaponPanel));
		this.mGachaGachaponPanel.initialize(this);

		// プレイ結果パネル
		this.mGachaResultPanel = (GachaResultPanel)GetComponent(typeof(GachaResultPanel));
		this.mGachaResultPanel.initialize(this);

		// ガチャ履歴パネル
		mGachaHistoryPanel = (GachaHistoryPanel)GetComponent(typeof(GachaHistoryPanel));
		this.mGachaHistoryPanel.initialize(this);

		this.mGachaMessenger = new GachaMessenger(this);

		this.mRarityStarList = new List<GameObject>();

		// フルスクリーン不許可
		GameStateManager.SetUseFullScreen(false);

		// Clears any button name left over from an earlier visit before the tutorial starts.
		setButtonNameForTutorial(null);


		// 通常ガチャ更新
		mGachaMessenger.sendGetGachaPlayCampaignsHistories((Dictionary<int, Network.MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories) =>
		{
			// The category panel opens only after the histories arrive, because isSpecialPrice,
			// isSpecialCampaignPrice and getRest all read them.
			Debug.Log("sendGetGachaPlayCampaignsHistories");
			SetUpGetGachaPlayHistories();
		});

		// The flag is cleared before leaving for the shop, so OnDestroy does not take its early
		// return on this path.
		if (GameStateManager.m_jumpToBFBPointShop)
		{
			GameStateManager.m_jumpToBFBPointShop = false;
			GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_BFB_POINTS);
		}
	}

	private void SetUpGetGachaPlayHistories()
	{
		Debug.Log("SetUpGetGachaPlayHistories");
		// Shows the categories first, then raises both list events so the banners are rebuilt with
		// history-based prices, then starts the tutorial mask.
		mPanelManager.BringIn((int)Panel.CATEGORY);

		if (reloadGachaListHandler != null)
		{
			reloadGachaListHandler();
		}
		if (updateGachaListItemHandler != null)
		{
			updateGachaListItemHandler(this);
		}

		startTutorial();
	}

	public void OnDestroy()
	{
		// When the BFB shop jump flag is still set, the gacha tables stay loaded for the return
		// trip.
		if (GameStateManager.m_jumpToBFBPointShop)
		{
			return;
		}
		Debug.Log("OnDestroy");

		if (DataBase.ManagerBase<GachaDataManager, GachaData>.IsExistInstance)
		{
			DataBase.ManagerBase<GachaDataManager, GachaData>.Instance.Reset();
		}
		if (DataBase.ManagerBase<GachaGroupDataManager, GachaGroupData>.IsExistInstance)
		{
			DataBase.ManagerBase<GachaGroupDataManager, GachaGroupData>.Instance.Reset();
		}
	}

	public void Start()
	{
		// Releases the guard set in Awake once the first frame starts.
		isPushButton = false;
	}

	/// <summary>
	/// ボタンアクション
	/// </summary>
	public void onClick_Category(GachaGroupData gachaGroupData, int gachaGroupDataIndex)
	{
		// Ignores the tap while another action holds the guard. The coroutine releases it one
		// frame later.
		if (isPushButton)
		{
			return;
		}
		isPushButton = true;
		StartCoroutine(enterCandidatePanel(gachaGroupData, gachaGroupDataIndex));
	}

	public void onClick_ItemGatcha(ItemGachaData itemGachaData)
	{
		if (isPushButton)
		{
			return;
		}
		isPushButton = true;
		bool canPlay = true;
		UserData userData = GameStateManager.UserData.Value;

		// Payment item 7 is compared with userData.Money and 8 with userData.game_point. Any other
		// id is compared with the held stack of that item.
		if (itemGachaData.payment_item_id != 7 && itemGachaData.payment_item_id != 8)
		{
			Debug.Log(GameStateManager.HaveItemStack(itemGachaData.payment_item_id));
			if (GameStateManager.HaveItemStack(itemGachaData.payment_item_id) < itemGachaData.payment_item_count)
			{
				canPlay = false;
				mErrorMessage = string.Format(TextDataManager.Change(GACHA_MESSAGE_LESS_GACHA_TICKET),
					DataBase.ManagerBase<ItemDataManager, ItemData>.Get(itemGachaData.payment_item_id).name);
				DialogManager.Instance.CallAppliDialog(
					mErrorMessage,
					SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok);
				// Each failing branch releases the guard so the user can try again. On success it
				// stays set, because the scene changes.
				isPushButton = false;
			}
		}
		else if (itemGachaData.payment_item_id == 7)
		{
			if (userData.Money < itemGachaData.payment_item_count)
			{
				mErrorMessage = TextDataManager.Change(GACHA_MESSAGE_LESS_BFB_POINT);
				canPlay = false;
				// Makes the error dialog follow up with the BFB shop offer.
				isJumpShop = true;
				showErrorDialog();
				isPushButton = false;
			}
		}
		else
		{
			if (userData.game_point < itemGachaData.payment_item_count)
			{
				mErrorMessage = TextDataManager.Change(C_GACHA_MESSAGE_LESS_CLUB_MONEY);
				showErrorDialog();
				canPlay = false;
				isPushButton = false;
			}
		}
		if (canPlay)
		{
			// The chosen item gacha is handed over through the container singleton before the
			// ItemGacha scene loads.
			ItemGachaContainer.GetOrCreateInstance().selectedItemGachaData = itemGachaData;
			GameStateManager.GotoScene(GameScene.ItemGacha, false);
		}
	}
	
	private void _enterCandidatePanel(GachaGroupData gachaGroupData, int gachaGroupDataIndex)
	{
		// Entering a category discards any eleven results not yet viewed.
		ElevenResultDataList.Clear();
		selectedGachaGroupData = gachaGroupData;
		Sound.PlaySe(SE_CLICK_BANNER);
		mPanelManager.BringIn((int)Panel.CANDIDATE);
		var bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.GACHA.GetLabel());
		mGachaCandidatePanel.setup(gachaGroupData, gachaGroupData.LoadLargeIcon(bundle));

		// Unload(false) frees the bundle while keeping assets already loaded from it, such as the
		// large icon just handed to the panel. Unused assets are then released.
		if (bundle != null)
		{
			bundle.Unload(false);
			Destroy(bundle);
			bundle = null;
			Resources.UnloadUnusedAssets();
			MemoryUtility.SystemGC();	// メモリ解放
		}

		// チュートリアル
		setButtonNameForTutorial(TUTO_BUTTON_PLAY);
		// The analytics event fires only at the GACHAPON_PUSH_BUTTON_PREMIUM step, but
		// exitTutorial below is called on every visit.
		TutorialState tutorialState = GameStateManager.UserData.Value.tutorial;
		if (tutorialState == TutorialState.GACHAPON_PUSH_BUTTON_PREMIUM)
		{
			MonoSingleton<Analytics.Flurry>.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.GACHA_BFB_POINT_GACHA);
		}
		exitTutorial(TutorialState.GACHAPON_PUSH_BUTTON_PREMIUM);
	}

	/// <summary>
	/// Waits one frame before releasing the guard, so a second tap in the same frame cannot open
	/// the panel again.
	/// </summary>
	private IEnumerator enterCandidatePanel(GachaGroupData gachaGroupData, int gachaGroupDataIndex)
	{
		_enterCandidatePanel(gachaGroupData, gachaGroupDataIndex);
		yield return false;
		isPushButton = false;
	}

	/// <summary>
	/// ボタンアクション
	/// </summary>
	public void onCLick_ArrowLeft()
	{
		selectPlayer(-1);
	}

	/// <summary>
	/// ボタンアクション
	/// </summary>
	public void onCLick_ArrowRight()
	{
		selectPlayer(1);
	}

	private void selectPlayer(int offset)
	{
		// The arrows only move the candidate panel's selection. They do not check or take the
		// guard.
		Sound.PlaySe(SE_SELECT_PLAYER);
		mGachaCandidatePanel.selectPlayer(offset);
	}

	/// <summary>
	/// ボタンアクション
	/// </summary>
	public void onClick_GachaStart()
	{
		if (isPushButton)
		{
			return;
		}	

		// Assumes a category has already been entered, because the code below dereferences
		// selectedGachaGroupData.
		Debug.LogWarning("[GachaScene]selectedGachaGroupData: " + selectedGachaGroupData);

		TutorialState tutorialState = GameStateManager.UserData.Value.tutorial;
		if (tutorialState == TutorialState.GACHAPON_PUSH_BUTTON_PLAY)
		{
			MonoSingleton<Analytics.Flurry>.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.GACHA_GACHA_BUTTON);
		}

		// ゴールドガチャは、マイゴールドガチャチケットを所持していなければ確認メッセージを表示させないが、
		// 所持していれば、マイゴールドガチャチケットについてのメッセージを表示させる
		isUseMyGoldGacha = false;
		// First pass: with My Gold tickets held on a GOLD group, show the notice
		// and stop. The dialog callback sets the flag and calls back in.
		if (!isMyGoldGachaPopUp)
		{
			// The notice appears only for GOLD groups while at least one My Gold ticket is held.
			// Otherwise the flow continues straight on.
			GachaGroupData gachaGroupData = selectedGachaGroupData;
			int myGoldGachaTicketCount = 0;
			int ticketItemID = 0;
			if (gachaGroupData.category_id == (int)Category.GOLD)	// ゴールドガチャ時
			{
				ticketItemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(MY_GOLD_GACHA_TICKET_ITEM_ID).intValue;
				myGoldGachaTicketCount = GameStateManager.HaveItemStack(ticketItemID);
				if (myGoldGachaTicketCount > 0)
				{
					DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_GACHA_MESSAGE_MY_GOLD_GACHA_TICKET"),
						SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (Dialog dialog, int result) =>
					{
						// ダイアログ表示済みとして、ガチャプレイメソッドの呼び出し
						isMyGoldGachaPopUp = true;
						onClick_GachaStart();
					});
					return;
				}
			}
		}
		// マイゴールドガチャのプレイの場合、表記メッセージを変える判別フラグ
		if (isMyGoldGachaPopUp)
		{
			// Reached only on the re-entry made by the notice dialog's callback, so the flag marks
			// a play that uses the My Gold ticket.
			isUseMyGoldGacha = true;
		}

		// 判定フラグの初期化
		isMyGoldGachaPopUp = false;
		// レベルMAX到達メッセージの表示判断をオフにしておく
		isLvUpPresentOkMessage = false;

		isPushButton = true;
		// The guard is taken before any exit below. Each early return and each network callback
		// releases it.
		Resources.UnloadUnusedAssets();

		// 抽選されたガチャ結果をもう一度見る
		if (ElevenResultDataList.Count > 0)
		{
			// While queued eleven results remain, Start shows the next one instead of paying for a
			// new draw.
			GachaElevelAcquisition();
			isPushButton = false;
			return;
		}

		// Deducts from the cached balances only. If the check fails, the cached values are left
		// unchanged and an error dialog opens.
		if (!consumePoint(true))
		{
			showErrorDialog();
			isPushButton = false;
			return;
		}

		GachaGroupData groupData = selectedGachaGroupData;

		// A free friend play shows a notice first, and the request is sent when the dialog closes.
		if (isSpecialPrice(groupData) && groupData.category_id == (int)Category.FRIEND)
		{
			DialogManager.Instance.CallAppliDialog(
			TextDataManager.Change(GACHA_MESSAGE_START_FRIEND_POINT_FREE),
				SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (Dialog dialog, int result) =>
				{
					GachaStart();
				});
		}
		else
		{
			GachaStart();
		}
	}

	private void GachaElevelAcquisition()
	{
		// With an empty queue this returns without releasing isPushButton, so callers release it
		// themselves.
		if (ElevenResultDataList.Count == 0)
		{
			return;
		}
		ElevenResultData elevenResultData = ElevenResultDataList[0];
		mPanelManager.BringIn((int)Panel.GACHAPON);
		GachaElevensData gachaElevensData = GachaElevensDataManager.GetGachaElevensData(selectedGachaGroupData.gacha_eleven_id);
		// The candidate list comes from the eleven definition's high and low group ids. The queued
		// SelectedPlayerNo indexes it, for example entry 3 selects gachaDataList[3].
		GachaData[] gachaDataList = GachaDataManager.MakeList2(gachaElevensData.gacha_group_id_high, gachaElevensData.gacha_group_id_low, false);
		GachaData tempGachaData = gachaDataList[elevenResultData.SelectedPlayerNo];
		ResultElevenPlayerNo = elevenResultData.SelectedPlayerNo;
		mIsGachaponCompleted = false;
		this.mGachaGachaponPanel.setup(tempGachaData.pc_footballer_id);
		Debug.LogWarning("GachaElevelAcquisition=" + ElevenResultDataList.Count);
		// The result message is prepared now, so it is ready when the user taps through to the
		// result panel.
		setResult((MessagePlayGacha.Status)elevenResultData.gacha_result, tempGachaData.pc_footballer_id, elevenResultData.oldLevel, elevenResultData.newLevel, elevenResultData.maxLevel);
		// First in, first out: each call shows and drops the front entry, and the result panel
		// offers Next while entries remain.
		ElevenResultDataList.RemoveAt(0);
		isPushButton = false;
	}


	private void GachaStart()
	{
		// Clears the previous result so showResultDialog stays silent if this request yields none.
		mResultCode = MessagePlayGacha.Status.NONE;
		ResultElevenPlayerNo = 0;
		ElevenResultDataList.Clear();
		
		// Eleven draws go through their own request, and the queue is then filled before
		// GachaElevelAcquisition reads it. The period check below does not apply to them.
		if (selectedGachaGroupData.category_id == (int)GachaScene.Category.ELEVEN)
		{
			mGachaMessenger.sendPlayGachaEleven(selectedGachaGroupData,
			new GachaMessenger.OnMessageCompletedCallback(delegate(Dictionary<int, Network.MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories)
			{
				GachaElevelAcquisition();
				isPushButton = false;
			})
			);
		}
		else
		{
			// The chosen group must still be in the current list. If it has gone, for example
			// because its period ended while the screen was open, the out-of-period dialog reloads
			// the scene and no request is sent.
			GachaGroupData[] gachaGroupDataList = GetCurrentGachaGroupDatas();
			bool isData = false;
			foreach (GachaGroupData groupData in gachaGroupDataList)
			{
				if (groupData.id == selectedGachaGroupData.id)
				{
					isData = true;
					break;
				}
			}
			if (!isData)
			{
				CallOutOfPeriodDialog();
				isPushButton = false;
				return;
			}

			this.mGachaMessenger.sendPlayGacha(selectedGachaGroupData,
				new GachaMessenger.OnMessageCompletedCallback(delegate(Dictionary<int, Network.MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories)
			{
				exitTutorial(TutorialState.GACHAPON_PUSH_BUTTON_PLAY);

				// In the tutorial this waits until the tutorial state reaches
				// GACHAPON_PLAY_RESULT. Outside it, the callback runs at once.
				StartCoroutine(syncTutorialState(TutorialState.GACHAPON_PLAY_RESULT, delegate
				{
					mPanelManager.BringIn((int)Panel.GACHAPON);

					GachaData[] gachaDataList = GachaDataManager.MakeList(selectedGachaGroupData.id, false);

					int _selectedPcFootballerId = mGachaMessenger.getSelectedPcFootballerID();
					// A player number of -1 means the messenger's footballer id is used directly.
					// Otherwise the number indexes the group's list, for example 2 picks
					// gachaDataList[2].
					if (mGachaMessenger.getSelectedPlayerNo() != -1)
					{
						GachaData _tempGachaData = gachaDataList[mGachaMessenger.getSelectedPlayerNo()];
						_selectedPcFootballerId = _tempGachaData.pc_footballer_id;
					}
					mIsGachaponCompleted = false;
					this.mGachaGachaponPanel.setup(_selectedPcFootballerId);
					pauseTutorial();
					isPushButton = false;
				}));
			})
		);
		}
	}

	public GachaGroupData[] GetCurrentGachaGroupDatas()
	{
		// During the tutorial only ELEVEN category groups are offered.
		return isTutorial()
			? GachaGroupDataManager.MakeList((int)GachaScene.Category.ELEVEN)
			: GachaGroupDataManager.MakeList();
	}

	/// <summary>
	/// ボタンアクション
	/// </summary>
	public void onClick_BackFromCand()
	{
		if (isPushButton)
		{
			return;
		}
		// The banners are refreshed before leaving, so counts reflect the balances written back
		// after the draw.
		if (reloadGachaListHandler != null)
		{
			reloadGachaListHandler();
		}
		if (updateGachaListItemHandler != null)
		{
			updateGachaListItemHandler(this);
		}

		// Unseen eleven results remain; leaving asks first. The list is kept either way.
		if (ElevenResultDataList.Count > 0)
		{
			// The Yes/No dialog decides only whether to return to the categories. The queued
			// results survive either way and are cleared when a category is next entered.
			string title = "C_GACHA_RESULT_ELEVEN_CONFIRM";
			title = string.Format(TextDataManager.Change(title));

			//botton yes to go back to main sentence
			DialogManager.Instance.CallAppliDialog(title, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (Dialog dialog, int result) =>
			{
				if (result == Dialog.RESULT_YES)
				{
					mPanelManager.BringIn((int)Panel.CATEGORY);
				}
			});
		}
		else
		{
			//result to go back to main when press back
			mPanelManager.BringIn((int)Panel.CATEGORY);
		}
	}

	/// <summary>
	/// ボタンアクション
	/// </summary>
	public void onCLick_ToResult()
	{
		if (!mIsGachaponCompleted)
		{
			// Marks the draw as handled so repeated taps during the animation cannot enter the
			// result panel twice.
			mIsGachaponCompleted = true;
			enterResultPanel();
		}
	}

	/// <summary>
	/// ガチャ結果が返ってきたので、結果画面へ移動する
	/// </summary>
	private void enterResultPanel()
	{
		StopCoroutine("waitToResultPanel");

		// Copies the cached balances and any ticket use into the user data before the result panel
		// reads them.
		updateUserData();
		StartCoroutine(waitToResultPanel());
	}
	private IEnumerator waitToResultPanel()
	{
		// Polls once per frame until the messenger holds histories, which it is expected to have
		// after a play.
		while (this.mGachaMessenger.getGachaHistories() == null)
		{
			yield return 0;
		}

		mPanelManager.BringIn((int)Panel.FRESULT);

		/* 以下は画面の遷移に必須のコード */
		GameStateManager.DeactivateChildren(nextButtonGacha.gameObject);
		GameStateManager.DeactivateChildren(backButtonGacha.gameObject);
		nextButtonGacha.gameObject.SetActiveRecursively(true);
		backButtonGacha.gameObject.SetActiveRecursively(true);

		int selectedPlayerNo = 0;
		// A positive gacha_eleven_id means an eleven result is on screen. Next is shown while more
		// results are queued, and Back after the last one.
		if (selectedGachaGroupData.gacha_eleven_id > 0) // 11枚揃えの結果を見ているかどうか
		{
			GameStateManager.DeactivateChildren(screenMask);
			screenMask.SetActiveRecursively(true);
			selectedPlayerNo = ResultElevenPlayerNo;
			if (ElevenResultDataList.Count > 0)
			{
				GameStateManager.DeactivateChildren(nextButtonGacha.gameObject);
				GameStateManager.DeactivateChildren(backButtonGacha.gameObject, false);
				nextButtonGacha.gameObject.SetActiveRecursively(true);
				backButtonGacha.gameObject.SetActiveRecursively(false);
			}
			else
			{
				GameStateManager.DeactivateChildren(nextButtonGacha.gameObject, false);
				GameStateManager.DeactivateChildren(backButtonGacha.gameObject);
				nextButtonGacha.gameObject.SetActiveRecursively(false);
				backButtonGacha.gameObject.SetActiveRecursively(true);
			}
			nextButtonGacha.Text = TextDataManager.Change("C_GACHA_BUTTON_NEXT_CHECK");
		}
		else
		{
			GameStateManager.DeactivateChildren(screenMask, false);
			screenMask.SetActiveRecursively(false);
			nextButtonGacha.Text = TextDataManager.Change("C_GACHA_BUTTON_START");
			// A player number of -1 falls back to the first candidate.
			if (mGachaMessenger.getSelectedPlayerNo() == -1)
			{
				selectedPlayerNo = 0;
			}
			else
			{
				selectedPlayerNo = mGachaMessenger.getSelectedPlayerNo();
			}
		}

		// The panel returns the footballer it displays, and showResultDialog uses it for the
		// result message and the sharing checks.
		PcFootballerData tempFootballer = mGachaResultPanel.setup(selectedGachaGroupData, selectedPlayerNo);
		showResultDialog(tempFootballer);
		/* ここまで */
	}

	/// <summary>
	/// ガチャ結果画面：もう一度ガチャを引く
	/// </summary>
	public void onClick_GachaRestart()
	{
		// Restarting follows the same path as the Start button, including the guard and the price
		// check.
		onClick_GachaStart();
	}

	/// <summary>
	/// ガチャ結果画面：最初の画面に戻る
	/// </summary>
	public void onClick_Finish()
	{
		onClick_BackFromCand();
	}

	/// <summary>
	/// ポイントを取得
	/// </summary>
	/// <returns></returns>
	public void getUserData()
	{
		// Takes a snapshot of the balances into the cached fields. Without user data they become
		// zero, so every paid check fails.
		UserData userData = GameStateManager.UserData.Value;
		if (userData != null)
		{
			mFrirndPoint = userData.greeting_point;
			mBfbPoint = userData.Money;
			mClubMoney = userData.game_point;
		}
		else
		{
			mFrirndPoint = mBfbPoint = 0;
			mClubMoney = 0;
		}
	}

	/// <summary>
	/// ポイントを更新
	/// </summary>
	/// <returns></returns>
	public void updateUserData()
	{
		// Writes the cached balances back, then deducts the recorded ticket. The friend point item
		// stack is then moved to match mFrirndPoint: for example, a stack of 50 with mFrirndPoint
		// at 30 is decreased by 20.
		UserData userData = GameStateManager.UserData.Value;
		if (userData != null)
		{
			userData.greeting_point = mFrirndPoint;
			userData.Money = mBfbPoint;
			userData.game_point = mClubMoney;
			if (mUseItemID > 0 && mUseItemNum > 0)
			{
				GameStateManager.DecItemStack(mUseItemID, mUseItemNum);
				mUseItemID = -1;
			}
			// フレンドポイント（アイテム）
			int friendPointID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("FRIEND_POINT_ITEM_ID").intValue;
			int frindPoint = GameStateManager.HaveItemStack(friendPointID);
			if (frindPoint != mFrirndPoint)
			{
				if (frindPoint > mFrirndPoint)
				{
					GameStateManager.DecItemStack(friendPointID, frindPoint - mFrirndPoint);
				}
				else
				{
					GameStateManager.IncItemStack(friendPointID, mFrirndPoint - frindPoint);
				}
			}
		}
	}

	private string GetGachaPlayConfirmMessage()
	{
		// Works out the price the same way consumePoint does, but builds a confirmation sentence
		// from literal strings instead of text ids. Categories not listed give an empty string.
		string message = string.Empty;
		int itemID;
		ItemData itemData = null;
		GachaGroupData gachaGroupData = selectedGachaGroupData;
		bool isFirst = isSpecialPrice(gachaGroupData);
		bool isFirstCampaign = isSpecialCampaignPrice(gachaGroupData);

		mErrorCode = ErrorCode.NONE;

		// Base price, then price_campaign while a campaign price runs, then init_price_campaign
		// for the first campaign play when the regular first-play price does not apply.
		int cost = gachaGroupData.price;
		// キャンペーン初回ガチャの場合
		if (CampaginSchedulesDataManager.IsGachaPrice(gachaGroupData.id))
		{
			cost = gachaGroupData.price_campaign;
		}
		if (CampaginSchedulesDataManager.IsGachaInitPrice(gachaGroupData.id))
		{
			if (!isFirst && isFirstCampaign)
			{
				cost = gachaGroupData.init_price_campaign;
			}
		}
		else
		{
			isFirstCampaign = false;
		}


		switch ((Category)gachaGroupData.category_id)
		{
			case Category.FRIEND:
				if (isFirst)
				{
					message = "無料分を使ってガチャを回します。よろしいですか？";
				}
				else
				{
					message = string.Format("フレンドポイントを{0}ポイント消費してガチャを回します。よろしいですか？", cost);
				}
				break;
			case Category.PREMIUM:
			case Category.ELEVEN:
			case Category.OLYMPIC:
				if (isFirst)
				{
					// The regular first-play price overrides any campaign price here.
					cost = gachaGroupData.init_price;
				}
				message = string.Format("BFBポイントを{0}ポイント消費してガチャを回します。よろしいですか？", cost);
				break;
			case Category.CAMPAIGN:
				{
					itemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(gachaGroupData.payment_item_id).intValue;
					itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(itemID);
					if (itemData != null)
					{
						message = string.Format("{0}を{1}枚消費してガチャを回します。よろしいですか？", itemData.name, cost);
					}
				}
				break;
			case Category.BRONZE:
				{
					itemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(BRONZE_GACHA_TICKET_ITEM_ID).intValue;
					itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(itemID);
					if (itemData != null)
					{
						message = string.Format("{0}を{1}枚消費してガチャを回します。よろしいですか？", itemData.name, cost);
					}
				}
				break;

			case Category.SILVER:
				if (isFirst)
				{
					cost = gachaGroupData.init_price;
				}
				message = string.Format("クラブマネーを{0}ポイント消費してガチャを回します。よろしいですか？", cost);
				break;

			case Category.GOLD:
				itemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(GOLD_GACHA_TICKET_ITEM_ID).intValue;
				itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(itemID);
				if (itemData != null)
				{
					message = string.Format("{0}を{1}枚消費してガチャを回します。よろしいですか？", itemData.name, cost);
				}
				break;
		}

		return message;
	}

	private bool consumePoint(bool _pay)
	{
		// Clears the pending ticket use, so a failed or non-ticket check leaves nothing for
		// updateUserData to deduct.
		mUseItemID = -1;
		mUseItemNum = 0;

		GachaGroupData gachaGroupData = selectedGachaGroupData;
		bool isFirst = isSpecialPrice(gachaGroupData);
		bool isFirstCampaign = isSpecialCampaignPrice(gachaGroupData);

		mErrorCode = ErrorCode.NONE;

		// Example: price 300 and price_campaign 200 with a campaign running gives 200. If the
		// campaign first price also applies and this is not a regular first play,
		// init_price_campaign is used instead. A PREMIUM first play finally switches to
		// init_price.
		int cost = gachaGroupData.price;
		// キャンペーン初回ガチャの場合
		if (CampaginSchedulesDataManager.IsGachaPrice(gachaGroupData.id))
		{
			cost = gachaGroupData.price_campaign;
		}
		if (CampaginSchedulesDataManager.IsGachaInitPrice(gachaGroupData.id))
		{
			if (!isFirst && isFirstCampaign)
			{
				cost = gachaGroupData.init_price_campaign;
			}
		}
		else
		{
			isFirstCampaign = false;
		}

		switch ((Category)gachaGroupData.category_id)
		{
		case Category.FRIEND:
			if (isFirst)
			{
				// A special-price friend play is free, so the check passes even with zero points.
				cost = 0;
			}
			checkFriendPoint(cost, _pay);
			break;
		case Category.PREMIUM:
		case Category.ELEVEN:
		case Category.OLYMPIC:
			if (isFirst)
			{
				cost = gachaGroupData.init_price;
			}
			checkBfbPoint(cost, _pay);
			break;
		case Category.SILVER:
				if (isFirst)
				{
					cost = gachaGroupData.init_price;
				}
				checkClubMoney(cost, _pay);
				break;
		case Category.BRONZE:
		case Category.GOLD:
			// Ticket checks ignore _pay. They only record the item and count, and updateUserData
			// deducts them later.
			checkTicket((Category)gachaGroupData.category_id, cost);
			break;
		case Category.CAMPAIGN:
			checkTicket((Category)gachaGroupData.category_id, cost);
			break;
		}

		return mErrorCode == ErrorCode.NONE;
	}

	private void checkFriendPoint(int cost, bool _pay)
	{
		// With _pay false this only checks the balance and leaves the points untouched.
		if (mFrirndPoint < cost)
		{
			mErrorCode = ErrorCode.FRIEND_POINT;
			mErrorMessage = TextDataManager.Change(GACHA_MESSAGE_LESS_FRIEND_POINT);
			mNextScene = SCENE_BY_FRIEND_POINT;
		}
		else if (_pay)
		{
			mFrirndPoint -= cost;
            requestCost = cost;
		}
	}
	
	private void checkClubMoney(int cost, bool _pay)
	{
		if (mClubMoney < cost)
		{
			mErrorCode = ErrorCode.CLUB_MONEY;
			mErrorMessage = TextDataManager.Change(C_GACHA_MESSAGE_LESS_CLUB_MONEY);
			// A short club money balance also records the friend point scene as mNextScene.
			mNextScene = SCENE_BY_FRIEND_POINT;
		}
		else if (_pay)
		{
			mClubMoney -= cost;
			requestCost = cost;
		}
	}

	private void checkBfbPoint(int cost, bool _pay)
	{
		// Clears the error itself, so a result from an earlier check in the same call is
		// overwritten.
		mErrorCode = ErrorCode.NONE;

		if (mBfbPoint < cost)
		{
			mErrorCode = ErrorCode.BFB_POINT;
			mErrorMessage = TextDataManager.Change(GACHA_MESSAGE_LESS_BFB_POINT);
			mNextScene = SCENE_BY_BFB_POINT;
			// 移動する処理追加
			isJumpShop = true;
		}
		else if (_pay)
		{
			mBfbPoint -= cost;
			requestCost = cost;
		}
	}

	private void checkTicket(Category _category, int _cost)
	{
		GachaGroupData gachaGroupData = selectedGachaGroupData;
		int itemID = 0;

		mErrorCode = ErrorCode.NONE;

		string ticketID = null;
		bool goldFlg = false;
		// ticketID stays null for categories without a ticket, which skips the check entirely.
		// CAMPAIGN uses the group's payment_item_id and sets an empty ticketID only to enter the
		// block.
		if (_category == Category.BRONZE)
		{
			ticketID = BRONZE_GACHA_TICKET_ITEM_ID;
		}
		else if (_category == Category.SILVER)
		{ 
			ticketID = SILVER_GACHA_TICKET_ITEM_ID;
		}
		else if (_category == Category.GOLD)			
		{
			ticketID = GOLD_GACHA_TICKET_ITEM_ID;
			goldFlg = true;
		}
		else if (_category == Category.CAMPAIGN)
		{
			ticketID = string.Empty;
			itemID = gachaGroupData.payment_item_id; 
		}

		if (ticketID != null)	// GachaScene側のガチャチケットがある場合
		{
			if (itemID == 0)
			{
				itemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(ticketID).intValue;
			}
			ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(itemID);
			if (itemData != null)
			{
				// If the item data is missing, no error is set and nothing is recorded, so the
				// draw proceeds without a deduction.
				int ticketCount = GameStateManager.HaveItemStack(itemID);
				// ゴールドガチャの場合、マイゴールドガチャチケットの所持数も加算する
				if (goldFlg == true)
				{
					// Example for GOLD: 2 gold tickets, 1 My Gold ticket and a cost of 1 give a
					// count of 3, and the My Gold item is the one recorded for deduction.
					int myGoldGachaTicketID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(MY_GOLD_GACHA_TICKET_ITEM_ID).intValue;
					int myGoldGachaTicketCount = GameStateManager.HaveItemStack(myGoldGachaTicketID);
					// マイゴールドガチャチケットを1枚以上所持している場合は、マイゴールドガチャチケットが優先使用される
					if (myGoldGachaTicketCount > 0)
					{
						itemID = myGoldGachaTicketID;
					}
					ticketCount += myGoldGachaTicketCount;
				}
				if (ticketCount < _cost)
				{
					mErrorCode = ErrorCode.GACHA_TICKET;
					mErrorMessage = string.Format(TextDataManager.Change(GACHA_MESSAGE_LESS_GACHA_TICKET), itemData.name);
				}
				else
				{
					mUseItemID = itemID;
					mUseItemNum = _cost;
					requestCost = _cost;
				}
			}
		}
	}
	
	private void exchangeClubMoney(PcFootballerData player)
	{
		
		// Adds the sell price and caps the result at MAX_GAME_POINT: for example, with a limit of
		// 1000, a balance of 900 and a price of 300 the result is 1000.
		long limit = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_GAME_POINT").longValue;
		mClubMoney += player.sell_price;
		if (mClubMoney > limit)
		{
			mClubMoney = limit;
		}
	}

	private void showErrorDialog()
	{
		DialogManager dialogManager = DialogManager.Instance;

		// After OK, a pending shop offer asks whether to buy BFB points. Yes opens the shop; No,
		// or no offer, returns to the categories via onClick_Finish.
		dialogManager.CallAppliDialog(mErrorMessage, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (Dialog dialog, int result) =>
		{
			if (isJumpShop)
			{
				isJumpShop = false;
				dialogManager.CallAppliDialog(TextDataManager.Change("BFB_PURCHASE_MESSAGE"),
					SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (Dialog _dialog, int _result) =>
					{
						if (_result == Dialog.RESULT_YES)
						{
							GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_BFB_POINTS);
						}
						else
						{
							Debug.Log(mNextScene);
							onClick_Finish();
						}
					});
			}
			else
			{
				Debug.Log(mNextScene);
				onClick_Finish();
			}
		});
	}

	private void showResultDialog(PcFootballerData _tempFootballer)
	{
		// A tutorial draw only ends the tutorial step and shows no message or sharing prompts.
		if (mResultCode != MessagePlayGacha.Status.NONE)
		{
			if (isTutorial())
			{
				exitTutorial(TutorialState.GACHAPON_PLAY_RESULT);
			}
			else
			{
				// Each comma-separated entry must be an integer, because int.Parse throws on any
				// other text, including an empty entry.
				string specialFootballerIds = GameConstantDataManager.Get("SPECIAL_FOOTBALLER_IDS").stringValue;
				string[] splittedFootballerIdString = specialFootballerIds.Split(new char[] { ',' });
				bool isSpecialPriceFootballer = false;
				foreach (string footballerIdString in splittedFootballerIdString)
				{
					Debug.Log("Check Special footballer id" + footballerIdString + " Player Id" + _tempFootballer.id);
					if (int.Parse(footballerIdString) == _tempFootballer.id)
					{
						Debug.Log("This is a special footballer");
						isSpecialPriceFootballer = true;
						break;
					}
				}

				DialogManager.Instance.CallAppliDialog(mResultMessage,
					(m_isExLevelUp ? SystemDialog.AppearanceType.InfomationOnlyOk : SystemDialog.AppearanceType.Infomation),
					SystemDialog.ButtonType.Ok,
					delegate(Dialog dialog, int result)
					{
						// チュートリアル2：ミッションクリア
						StartT2MissionClear();
						// The post prompt appears only when rarity_id is at least 7, the user is
						// logged in to Facebook and the switch constant is 1. The text is chosen
						// below.
						if (_tempFootballer.rarity_id >= 7 &&
							FacebookHelper.IsFacebookLogin() && GameConstantDataManager.Get("ENABLE_SEVEN_STAR_GATCHA_FACEBOOK_SWITCH").intValue == 1)
						{
							// 新規メッセージ
							string FbUserMessageId = "NX_FACEBOOK_MESSAGE_SEVEN_STAR_GATCHA_{0}";
							// Picks a random message variant from 1 to maxNumber.
							// TextDataManager.Change returning the key unchanged counts as "no
							// text", and the range then shrinks to below the failed number. For
							// example, with variants 1–30 defined, a roll of 50 narrows the range
							// to 1–49. The loop ends at the first defined variant, or when maxNumber
							// reaches 0.
							int maxNumber = 81;
							while (maxNumber != 0)
							{
								int number = UnityEngine.Random.Range(0, maxNumber) + 1;
								string messageId = string.Format(FbUserMessageId, number);
								fbMessage = string.Format(TextDataManager.Change(messageId), _tempFootballer.name);
								if (fbMessage.Equals(messageId))
								{
									maxNumber = number - 1;
								}
								else
								{
									Debug.Log("Facebook message prepared: " + fbMessage);
									break;
								}
							}

							string preview = fbMessage;
							// Longer texts are cut to their first 109 characters plus "...", so a
							// 150-character message previews as 112 characters.
							if (preview.Length > 110)
							{
								preview = preview.Substring(0, 109) + "...";
							}
							DialogManager.Instance.CallAppliDialog(
							string.Format(
								TextDataManager.Change("C_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_CONFIRM"),
								preview),
							SystemDialog.AppearanceType.Confirm,
							SystemDialog.ButtonType.YesNo,
							new Dialog.Callback(CallBackFacebookDialog));
						}

								// 特別な選手を読んだらメッセージをセットして終わり
						if (isSpecialPriceFootballer)
						{
							// A special player's message is posted straight away without a
							// confirmation, and it replaces any fbMessage chosen above.
							fbMessage = string.Format(TextDataManager.Change("C_FACEBOOK_MESSAGE_SPECIAL_PLAYER"), _tempFootballer.name);
							if (FacebookHelper.IsFacebookLogin() && GameConstantDataManager.Get("ENABLE_SPECIAL_PLAYER_FACEBOOK_SWITCH").intValue == 1)
							{
								FacebookHelper.FacebookPostMessage(fbMessage, string.Empty, string.Empty,string.Empty);
								Debug.Log("Send Message To Facebook" + fbMessage);
							}
						}
					});
			}
		}
	}

	public bool isSpecialPrice(string playedAt)
	{
		int timeLimit = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("GREETING_TIME_SPAN").intValue;
		// GREETING_TIME_SPAN is in seconds. For example, 18000 gives an offset of 5:00:00.
		TimeSpan timeZoneOffset = new TimeSpan(timeLimit / 3600, timeLimit / 60 % 60, timeLimit % 60);

		// The stored TIME_DIFFERENCE (parsed as a TimeSpan) adjusts the played time. Both times
		// are then shifted back by the offset, so the day boundary falls at the offset past
		// midnight. For example, with 5 hours, a play at 04:00 counts for the previous day.
		DateTime playedDateTime = DateTime.Parse(playedAt).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
		playedDateTime = playedDateTime.Subtract(timeZoneOffset);
		DateTime serverDateTime = DateTime.Now;
		serverDateTime = serverDateTime.Subtract(timeZoneOffset);

		// True when the shifted dates differ, meaning no play has happened yet in the current
		// period.
		return (playedDateTime.Day != serverDateTime.Day
			|| playedDateTime.Month != serverDateTime.Month
			|| playedDateTime.Year != serverDateTime.Year);
	}

	/// <summary>
	/// 選手名とレアリティをセットする
	/// </summary>
	public void setPlayerDisplayInfo(int order, PcFootballerData playerData)
	{
		RarityData rarityData = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(playerData.rarity_id);
		mPlayerNames[order].Text = playerData.name;
		mPlayerYears[order].Text = playerData.playing_year;
		if (playerData.can_gift == 0)
		{
			// プレゼント送信不可
			mPlayerPresents[order].Text = TextDataManager.Change("C_PRESENT_LABEL_SEND_NG");
		}
		else
		{
			// プレゼント送信可能
			mPlayerPresents[order].Text = string.Empty;
		}
		// Destroys every clone held in mRarityStarList before building new ones.
		foreach (GameObject star in mRarityStarList)
		{
			Destroy(star);
		}
		mRarityStarList.Clear();
		mPositionIcons[order].material.mainTexture = null;
		mFlagIcons[order].material.mainTexture = null;

		Vector3 basePos = mRarityStars[order].transform.localPosition;
		//*******************************************************
		int maxRarity = rarityData.id;
		//*******************************************************
		for (int i = 1; i < maxRarity; ++i)
		{
			GameObject star = (GameObject)Instantiate(mRarityStars[order]);
			mRarityStarList.Add(star);
			star.transform.parent = mRaritys[order].transform;
			star.transform.localPosition = basePos;
			star.transform.Translate(mRarityStarWidth * i, 0, 0);
		}

		// position_id 1 maps to index 0. Out-of-range ids are clamped, so 0 uses index 0 and 9
		// uses index 3.
		int positionIndex = (int)playerData.position_id - 1;
		positionIndex = Mathf.Clamp(positionIndex, 0, mPositionIconResources.Length - 1);
		mPositionIcons[order].material.mainTexture = mPositionIconResources[positionIndex];

		mFlagIcons[order].material.mainTexture = playerData.nationalityData.LoadIcon();
	}

	/// <summary>
	/// アバターセットメソッド
	/// </summary>
	public void createAvatar(GameObject avatarParent, PcFootballerData playerData)
	{
		// アバターセット直前にメモリ解放
		MemoryUtility.SystemGC();

		AvatarController avatarController = ((AvatarController)avatarParent.GetComponentInChildren(typeof(AvatarController)));
		UserData userData = GameStateManager.UserData.Value;
		UniformAvatarInfomation uai;
		Texture[] teams = null;
		if (userData != null)
		{
			if (playerData.position_id != FootballerPositionType.GK)
			{
				uai = userData.field_uniform;
				teams = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				
			}
			else
			{
				uai = userData.keeper_uniform;
				teams = GameStateManager.Instance.GetGoalKeeperBodyTexture();
			}
		}
		else
		{
			// Without user data, the avatar wears uniform set 1 and the team texture is not looked
			// up.
			UniformSetData uniformSetData = DataBase.ManagerBase<UniformSetDataManager, UniformSetData>.Get(1);
			uai = (playerData.position_id != FootballerPositionType.GK) ? uniformSetData.field_uniform : uniformSetData.keeper_uniform;
		}
		avatarController.SetVisible(true);
		avatarController.Infomation.SetInfomation(playerData.person);
		avatarController.Infomation.SetInfomation(uai);
		avatarController.Infomation.footballer_id = playerData.id;
		// Correct runs after all the information is set and before Generate, which builds the
		// avatar from it.
		avatarController.Infomation.Correct();
		avatarController.Generate();
		avatarController.PlayAnimation(PlayerAvatar.AnimationId.F_StandB, PlayMode.StopSameLayer);

		// アニメーションのループ設定
		Animation[] animation = avatarController.GetAnimations();
		// Every animation clip on the avatar loops, so the standing pose keeps playing.
		foreach (Animation anim in animation)
		{
			anim.wrapMode = WrapMode.Loop;
		}
	}

	public void setResult(MessagePlayGacha.Status status, int footballer_id, int old_level, int new_level, int max_level)
	{
		// Cleared on every call, so only an EX_LEVEL_UP result switches the dialog to the OK-only
		// style.
		m_isExLevelUp = false;
		mResultCode = status;
		switch (mResultCode)
		{
		case MessagePlayGacha.Status.JOINED_TEAM:
			mResultMessage = TextDataManager.Change(GACHA_MESSAGE_JOINED_TEAM);
			break;
		case MessagePlayGacha.Status.EXCHANGED_MONEY:
			// Sale value is sell_price times GET_LAVELMAX_FOOTBALLER_BY_GACHA: for example, 500
			// times 2 is 1000. A value of 0 or less uses the message without an amount.
			int soldPrice = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(footballer_id).sell_price * DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("GET_LAVELMAX_FOOTBALLER_BY_GACHA").intValue;
			if (soldPrice > 0)
			{
				mResultMessage = string.Format(TextDataManager.Change(GACHA_MESSAGE_EXCHANGED_MONEY), soldPrice);
			}
			else
			{
				mResultMessage = TextDataManager.Change(GACHA_MESSAGE_EXCHANGED_MONEY2);
			}
			break;
		case MessagePlayGacha.Status.SEND_TO_BOX:
			mResultMessage = TextDataManager.Change(GACHA_MESSAGE_SEND_TO_BOX);
			break;
		case MessagePlayGacha.Status.LEVEL_UP:
			// レベル表示のマイゴールドガチャ判断
			m_isMaxLevel = (new_level >= max_level) ? true : false;
			string resultMessageId = string.Empty;
			// onClick_GachaStart resets this flag to false before every draw. Nothing in this
			// class sets it to true.
			if (isLvUpPresentOkMessage)
			{
				resultMessageId = GACHA_MESSAGE_LEVEL_UP_MY_GOLD_GACHA;
			}
			else
			{
				resultMessageId = GACHA_MESSAGE_LEVEL_UP;
			}
			mResultMessage = string.Format(TextDataManager.Change(resultMessageId), new_level);
			break;
		case MessagePlayGacha.Status.EX_LEVEL_UP:
			m_isExLevelUp = true;
			mResultMessage = TextDataManager.Change("C_GACHA_MESSAGE_EX_LEVEL_UP");
			break;
		case MessagePlayGacha.Status.SAME_AND_SEND_TO_BOX:
			mResultMessage = TextDataManager.Change(GACHA_MESSAGE_SAME_AND_SEND_TO_BOX);
			break;
		}
	}

	//********************************************************************************
	public static string getFormatedText<T>(string textId, T arg)
	{
		// Looks up the text id and formats it with a single argument.
		return string.Format(TextDataManager.Change(textId), arg);
	}
	//********************************************************************************
	
	/// <summary>
	/// 残回数を取得する
	/// </summary>
	/// <param name="groupData"></param>
	/// <returns></returns>
	public static int getRest(GachaGroupData groupData, bool isSpecialPrice, bool isSpecialPriceCampaigns)
	{
		// Counts how many plays the current balances cover. It reads the user data and item stacks
		// directly, not this scene's cached fields, which is why it can be static.
		int count = 0;

		UserData userData = GameStateManager.UserData.Value;
		int friendPoint = 0;
		int bfbPoint = 0;
		long clubMoney = 0;
		int bronze_ticket = 0;
		int silver_ticket = 0;
		int gold_ticket = 0;
		int payment_item_id = 0;
		int paymentItemHoldings = 0;

		if (userData != null)
		{
			friendPoint = userData.greeting_point;
			bfbPoint = userData.Money;
			clubMoney = userData.game_point;
		}
		int itemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(BRONZE_GACHA_TICKET_ITEM_ID).intValue;
		bronze_ticket = GameStateManager.HaveItemStack(itemID);
		itemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(SILVER_GACHA_TICKET_ITEM_ID).intValue;
		silver_ticket = GameStateManager.HaveItemStack(itemID);
		itemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(GOLD_GACHA_TICKET_ITEM_ID).intValue;
		gold_ticket = GameStateManager.HaveItemStack(itemID);
		// マイゴールドガチャチケットの所持数をゴールドガチャチケットの所持数に加える
		itemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(MY_GOLD_GACHA_TICKET_ITEM_ID).intValue;
		gold_ticket += GameStateManager.HaveItemStack(itemID);
		payment_item_id = groupData.payment_item_id;
		paymentItemHoldings = GameStateManager.HaveItemStack(payment_item_id);

		// キャンペーンで初回専用の利用料金
		int first_cost = groupData.init_price;
		int first_cost_campaign = groupData.init_price_campaign;
		int cost = groupData.price;
		if (CampaginSchedulesDataManager.IsGachaPrice(groupData.id))
		{
			cost = groupData.price_campaign;
		}

		// The only effect is to drop the campaign first-play bonus when no campaign first price is
		// active.
		if (CampaginSchedulesDataManager.IsGachaInitPrice(groupData.id))
		{
		}
		else
		{
			isSpecialPriceCampaigns = false;
		}
		switch ((Category)groupData.category_id)
		{
		case Category.FRIEND:
			if (cost > 0)
			{
				// Example: 250 friend points at a cost of 100 give 2, plus 1 for a pending free
				// play, so 3.
				count = friendPoint / cost;
			}
			if (isSpecialPrice)
			{
				count++;
			}
			break;
		case Category.PREMIUM:
		case Category.ELEVEN:
		case Category.OLYMPIC:
			if (isSpecialPrice)
			{
				// Example: 1000 BFB points, first price 100, campaign first price 150 and price
				// 300 give 1 + 1 + 750 / 300 = 4. A first price of 0 adds nothing.
				if (first_cost > 0 && first_cost <= bfbPoint)
				{
					count = 1;
					bfbPoint -= first_cost;
				}
			}
			if (isSpecialPriceCampaigns)
			{
				if (first_cost_campaign > 0 && first_cost_campaign <= bfbPoint)
				{
					count++;
					bfbPoint -= first_cost_campaign;
				}
			}
			if (cost > 0)
			{
				count += bfbPoint / cost;
			}
			break;
		case Category.SILVER:
			if (isSpecialPrice)
			{
				if (first_cost > 0 && first_cost <= clubMoney)
				{
					count = 1;
					clubMoney -= first_cost;
				}
			}
			if (isSpecialPriceCampaigns)
			{
				if (first_cost_campaign > 0 && first_cost_campaign <= clubMoney)
				{
					count++;
					clubMoney -= first_cost_campaign;
				}
			}
			if (cost > 0)
			{
				count += (int)(clubMoney / cost);
			}
			break;
		case Category.BRONZE:
		case Category.GOLD:
		case Category.CAMPAIGN:
			int haveTicket = 0;
			switch (groupData.category_id)
			{
			case (int)Category.BRONZE:
				haveTicket = bronze_ticket;
				break;
			case (int)Category.GOLD:
				haveTicket = gold_ticket;
				break;
			case (int)Category.SILVER:
				haveTicket = silver_ticket;
				break;
			case (int)Category.CAMPAIGN:
				haveTicket = paymentItemHoldings;
				break;
			}
			{
				// Ticket counts are divided by the base price, so campaign prices do not apply
				// here.
				if (groupData.price > 0)
				{
					count = haveTicket / groupData.price;
				}
			}
			break;
		}

		return count;
	}

	/// <summary>
	/// チュートリアルの状態ならtrue
	/// </summary>
	/// <returns></returns>
	public bool isTutorial()
	{
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null)
		{
			return false;
		}
		// Any state other than COMPLETION counts as tutorial. Without user data the answer is
		// false.
		return !(userData.tutorial == TutorialState.COMPLETION);
	}

	/// <summary>
	/// チュートリアルで押させるボタンの名前を設定する。
	/// </summary>
	/// <param name="name"></param>
	public void setButtonNameForTutorial(string name)
	{
		sButtonNameForTutorial = name;
	}

	/// <summary>
	/// チュートリアルを開始する
	/// </summary>
	public void startTutorial()
	{
		TutorialManager tutorialMaskManager = TutorialManager.GetInstance();
		if (tutorialMaskManager != null)
		{
			// The tutorial manager may be absent, and each tutorial helper then does nothing.
			tutorialMaskManager.StartTutorial();
		}
	}

	/// <summary>
	/// 演出中にチュートリアルを更新しないようにする
	/// </summary>
	public void pauseTutorial()
	{
		if (isTutorial())
		{
			TutorialManager tutorialMaskManager = TutorialManager.GetInstance();
			if (tutorialMaskManager != null)
			{
				// Only the mask is reset, and only while the tutorial runs, so the animation is
				// not covered.
				tutorialMaskManager.ResetMask();
			}
		}
	}

	/// <summary>
	/// チュートリアルの状態を終了する
	/// </summary>
	/// <param name="state"></param>
	public void exitTutorial(TutorialState state)
	{
		TutorialManager tutorialMaskManager = TutorialManager.GetInstance();
		if (tutorialMaskManager != null)
		{
			tutorialMaskManager.EndTutorialState(state);
		}
	}

	/// <summary>
	/// チュートリアルの状態が更新されるまで待機
	/// </summary>
	/// <param name="state"></param>
	/// <param name="callback"></param>
	/// <returns></returns>
	private IEnumerator syncTutorialState(TutorialState state, OnSyncTutorialStateCallback callback)
	{
		if (isTutorial())
		{
			// Polls once per frame. The callback runs once the state matches, or at once outside
			// the tutorial.
			while (!TutorialManager.IsTutorialStateEasy(state))
			{
				yield return 0;
			}
		}
		callback();
	}

	/// <summary>
	/// チュートリアルで押させるボタンの名前を取得します。
	/// </summary>
	/// <returns></returns>
	public static string getButtonNameForTutorial()
	{
		return sButtonNameForTutorial;
	}

	private delegate void OnSyncTutorialStateCallback();

	// チュートリアル2
	private void StartT2MissionClear()
	{
			UserData userData = GameStateManager.UserData.Value;
			if (userData != null)
			{
				//パネル登録状態を取得
				if (userData.tutorial2.progress == 1)
				{
					//ガチャの回数に一致したミッションクリアを取得
					int gachaCount = 1;	// 恒久的に１枚目のガチャでミッションクリア
					// The mission check uses a fixed count of 1 and runs only while tutorial2
					// progress is 1.
					if (userData.tutorial2.IsClear(gachaCount))
					{
						// 読み込んだリソースを元にGameObjectを作る
						UnityEngine.Object objectT2prefab = Resources.Load(Tutorial2Scene.PREFAB_PATH);
						UnityEngine.Object.Instantiate(objectT2prefab);

						// 作ったインスタンスを検索して取得
						objectT2scene = UnityEngine.Object.FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
						if (objectT2scene != null)
						{
							objectT2scene.StartClearAction(gachaCount, CallbackTutorial2);
						}
					}
				}
			}
	}

	// パネル削除演出を抜けた時の挙動
	private void CallbackTutorial2(int _result)
	{
		if (objectT2scene != null)
		{
			// Destroys the clear-action object and releases its assets whatever result is passed.
			Destroy(objectT2scene.gameObject);
			objectT2scene = null;
			Resources.UnloadUnusedAssets();
		}
	}

	//ガチャ履歴ボタン押下時
	private void ClickHistoryTab()
	{
		if (isPushButton)
		{
			return;
		}

		// Does nothing if the history panel is already showing, so setup and the tab sound do not
		// repeat.
		if (mPanelManager.CurrentPanel.index == (int)Panel.HISTORY)
		{
			return;
		}
		mPanelManager.BringIn((int)Panel.HISTORY);
		mGachaHistoryPanel.setup();
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
	}

	//ガチャ選択ボタン押下時
	private void ClickGachaTab()
	{
		if (isPushButton)
		{
			return;
		}

		if (mPanelManager.CurrentPanel.index == (int)Panel.CATEGORY)
		{
			return;
		}
		// Returning to the categories also raises both list events, the same as leaving the
		// candidate panel.
		mPanelManager.BringIn((int)Panel.CATEGORY);
		if (reloadGachaListHandler != null)
		{
			reloadGachaListHandler();
		}
		if (updateGachaListItemHandler != null)
		{
			updateGachaListItemHandler(this);
		}
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
	}

	private void CallBackFacebookDialog(Dialog _dialog, int _result)
	{
		DialogManager _DM = DialogManager.Instance;
		if (_result == Dialog.RESULT_YES)
		{
			// Marks a network access in progress, and CallBackSocial releases it when the post
			// finishes.
			_DM.AddNetworkAccess();
			FacebookHelper.FacebookFeedMessage(fbMessage, CallBackSocial);
		}
	}

	private void CallBackSocial(FacebookHelper.TYPE _type, bool _success, string _error)
	{
		DialogManager _DM = DialogManager.Instance;
		// Releases the network access only if one is still counted.
		if (_DM.IsNetworkAccess == true)
		{
			_DM.SubNetworkAccess();
		}

		switch (_type)
		{
		case FacebookHelper.TYPE.FB_POST:
			if (_success == true)
			{
				_DM.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_SCCESS_SPREAD"),
					SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok);
			}
			else
			{
				// A failure whose text contains "341" gets a retry-later message. Any other
				// failure gets the generic one.
				if (!string.IsNullOrEmpty(_error) && _error.Contains("341"))
				{
					_DM.CallAppliDialog(TextDataManager.Change("NX_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_FAILED_LATER"),
						SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok);
				}
				else
				{
					_DM.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_FAILED"),
						SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok);
				}
			}
			break;
		}
	}

	/// <summary>
	/// ガチャ期間外のダイアログを表示する
	/// </summary>
	public void CallOutOfPeriodDialog()
	{
		DialogManager.Instance.CallAppliDialog(
			string.Format(TextDataManager.Change("NX_GACHA_MESSAGE_GACHA_OUT_OF_PEROID")),
			SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
			(Dialog dialog, int result) =>
			{
				// Closing the dialog reloads the gacha scene, so the list is fetched again.
				GameStateManager.GotoScene(GameScene.Gachapon, true);
			});
	}

	/// <summary>
	///　ガチャ初回プレイか判定
	/// </summary>
	public bool isFirstPlayGacha(GachaGroupData gachaGroupData)
	{
		var gachaHistories = mGachaMessenger.getGachaHistories();
		if (gachaHistories != null)
		{
			// With no histories loaded, every group counts as a first play.
			return !gachaHistories.ContainsKey(gachaGroupData.id);
		}

		return true;
	}
	/// <summary>
	///　ガチャ初回プレイ、もしくは、パーセンテージが適応されているか判定
	/// </summary>
	public bool isSpecialPrice(GachaGroupData gachaGroupData)
	{
		var isFirst = isFirstPlayGacha(gachaGroupData);
		var gachaHistories = mGachaMessenger.getGachaHistories();
		if (!isFirst)
		{
			if (gachaGroupData.category_id == (int)GachaScene.Category.FRIEND)
			{
				// Friend draws are free again in every new period. The history entry exists here
				// because isFirst was false.
				isFirst = isSpecialPrice(gachaHistories[gachaGroupData.id].played_at);
			}
			else if (gachaGroupData.category_id == (int)GachaScene.Category.PREMIUM)
			{
				// PREMIUM and SILVER get a daily special price only when their bonus type constant
				// is DAILY. Otherwise they get it just once, and other categories only on their
				// first play.
				if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("BFB_GACHA_BONUS_TYPE").intValue == GachaScene.BFB_GACHA_BONUS_TYPE_DAILY)
				{
					isFirst = isSpecialPrice(gachaHistories[gachaGroupData.id].played_at);
				}
			}
			// クラブガチャ
			else if (gachaGroupData.category_id == (int)GachaScene.Category.SILVER)
			{
				if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("GAME_POINT_GACHA_BONUS_TYPE").intValue == GachaScene.GAME_POINT_GACHA_BONUS_TYPE_DAILY)
				{
					isFirst = isSpecialPrice(gachaHistories[gachaGroupData.id].played_at);
				}
			}
		}
		return isFirst;
	}

	/// <summary>
	///　キャンペーンガチャ初回プレイ判定
	/// </summary>
	public bool isSpecialCampaignPrice(GachaGroupData gachaGroupData)
	{
		var isFirst = false;
		var campaignPlayHistories = mGachaMessenger.getGachaCampaignsHistories();

		// Unlike isFirstPlayGacha, missing campaign histories mean false here.
		if (campaignPlayHistories != null)
		{
			isFirst = !campaignPlayHistories.ContainsKey(gachaGroupData.id);
		}

		// True only when the campaign histories are loaded, hold no entry for this group, and a
		// campaign first price is active.
		if (CampaginSchedulesDataManager.IsGachaInitPrice(gachaGroupData.id))
		{
			isFirst = isFirst && true;
		}
		else
		{
			//キャンペーン初回ガチャ設定価格扱いでは無い
			isFirst = false;
		}

		return isFirst;
	}
}
