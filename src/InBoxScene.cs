/*
 * Runs an inbox screen where boxed players and items are listed, received, sold or gifted. Awake
 * wires the list, history and friend panels to this component and asks the messenger for the first
 * page. Start then polls each frame until that page arrives and fills the list. A receive goes
 * from checkPlayerInBox or receiveInBox (cost and limit checks) to receiveStartInBox (level-up or
 * plain receive request), then to a messenger callback such as receivedInBox that updates the
 * shared UserData and shows a result dialog whose close handler refreshes the page. isPushButton
 * is shared by every entry point to hold off a second action, mResultMessage carries prepared text
 * from request to result dialog, and mClubMoney mirrors UserData.game_point.
 */
using System.Collections;
using System.Collections.Generic;
using Network;

public class InBoxScene : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Panel switcher driven by the Panel enum indices; BringIn shows a panel and
    /// CurrentPanel.index lets the tab handlers skip a switch to the panel already shown.
    /// </summary>
    public UIPanelManager mPanelManager;
    /// <summary>
    /// Label that getFormatedText fills with the empty-list text, or that is cleared when the page
    /// has items.
    /// </summary>
    public Label mListEmptyText;

    private InBoxListPanel mInBoxListPanel;
    private InBoxHistoryListPanel mInBoxHistoryListPanel;
    private InBoxSendHistoryListPanel mInBoxSendHistoryListPanel;
    private InBoxFriendPanel mInBoxFriendPanel;
    /// <summary>
    /// Page size used both as the request count and in every page and offset calculation; 10 unless
    /// Awake can read IN_BOX_ITEM_COUNT_PER_REQUEST.
    /// </summary>
    private int mItemCountPerRequest = 10;

    /// <summary>
    /// Created in Awake; Start and syncNextInBoxItemList poll its getInBoxItemList until it returns
    /// a non-null dictionary.
    /// </summary>
    private InBoxMessenger mInBoxMessenger;

    public PlayerSaleDialog mPlayerSaleDialog;

    /// <summary>
    /// Local copy of UserData.game_point: checkClubMoney tests against it, exchangeClubMoney adds
    /// sale income and then adopts the server total, and updateUserData writes it back.
    /// </summary>
    private long mClubMoney;

    /// <summary>
    /// Result text set before or while a request is answered and shown later by showReceivedDialog
    /// or showReceivedMultiInboxDialog.
    /// </summary>
    private string mResultMessage;

    /// <summary>
    /// Set by a handler while an action is pending and checked at the top of receive, sale and tab
    /// handlers, which return at once when it is set; cleared on every abort path and when a result
    /// dialog closes.
    /// </summary>
    public bool isPushButton;
    private Tutorial2Scene objectT2scene;
	
	/// <summary>
	/// First list row highlighted for the first-bonus tutorial; once set, Update restores its z
	/// position every frame using t2Pos_z.
	/// </summary>
	private UnityEngine.GameObject InboxObject;
	private float t2Pos_z;

    /// <summary>
    /// These public statics are text ids, resolved through TextDataManager.Change and then
    /// string.Format.
    /// </summary>
    public static string INBOX_LABEL_DATE_FORMAT = "C_INBOX_LABEL_DATE_FORMAT";

    public static string INBOX_LABEL_GET_BUTTON =
        string.Empty;
         

    public static string INBOX_LABEL_LIST_EMPTY = "C_INBOX_LABEL_LIST_EMPTY";

    public static string INBOX_MESSAGE_SALE_CONFIRM = "C_INBOX_MESSAGE_SALE_CONFIRM";

    public static string INBOX_MESSAGE_SALE_CONFIRM_EX = "C_INBOX_MESSAGE_SALE_CONFIRM_EX";

    public static string INBOX_MESSAGE_SALE_CONPLETED = "C_INBOX_MESSAGE_SALE_CONPLETED";

    public static string INBOX_MESSAGE_SALE_ITEM_COMPLETED = "C_INBOX_MESSAGE_SALE_ITEM_COMPLETED";

    public static string INBOX_MESSAGE_RESULT_RECEIVED = "C_INBOX_MESSAGE_RESULT_RECEIVED";
    
    public static string INBOX_MESSAGE_RESULT_MULTI_RECEIVED = "C_INBOX_MESSAGE_RESULT_MULTI_RECEIVED";

    public static string INBOX_MESSAGE_LEVELUP_CONFIRM = "C_INBOX_MESSAGE_LEVELUP_CONFIRM";
    public static string INBOX_MESSAGE_EXLEVELUP_CONFIRM = "C_INBOX_MESSAGE_EXLEVELUP_CONFIRM";
    public static string INBOX_MESSAGE_LEVELUP_LIMIT = "C_INBOX_MESSAGE_LEVELUP_LIMIT";
    public static string INBOX_MESSAGE_NO_LEVELUP_STONE = "C_INBOX_MESSAGE_NO_LEVELUP_STONE";

    /// <summary>
    /// Default sale price for non-PC players in getPresentSaleManey; read from
    /// BAR_CODE_PLAYER_SELL_GAME_POINT in Start, so it holds 0 before Start runs.
    /// </summary>
    private int barcodePlayerSalePrie;
    private int giftPlayerGetPrice;
    /// <summary>
    /// The four flags are filled by checkPlayerInBox (or cleared by levelupFlagsInitiater for
    /// items) and read by receiveStartInBox to pick level-up or plain receive.
    /// </summary>
    private bool duplicatedFlag;
    private bool exLevelFlag;
    private bool levelUpFlag;
    private bool limitedFlag;
    private string playerNameInGacha = string.Empty;
    /// <summary>
    /// Inbox entry that the LevelUp and ExLevelUp dialog callbacks send, stored before the confirm
    /// dialog opens.
    /// </summary>
    private MessageGetUserBoxItems.InBoxItemData giftPlayerData;
    /// <summary>
    /// Level-up stone item id chosen in receiveStartInBox and sent by ExLevelUp; reset to 0 at the
    /// start of each receiveStartInBox call.
    /// </summary>
    private int userExLevelId;

    /// <summary>
    /// Receive cost from PlayerCostGet, kept as a field so the present confirm callback in
    /// receiveInBox reads the value computed when the dialog opened.
    /// </summary>
    private int price;

    /// <summary>
    /// Fallback cap on ids per multi-receive request when the MAX_RECEIVE_INBOX_NUM constant is
    /// absent.
    /// </summary>
    private const int RECEIVE_INBOX_MAX = 10;
   
    /// <summary>
    /// Clears the player flags so an item receive cannot pick up flags left by an earlier player
    /// check and take a level-up branch.
    /// </summary>
    private void levelupFlagsInitiater()
    {
        duplicatedFlag = exLevelFlag = levelUpFlag = limitedFlag = false;
    }
    

    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Awake this instance.
    /// </summary>
    ///////////////////////////////////////////////////////////
    public void Awake()
    {
        // getUserData seeds mClubMoney before any receive can compare costs against it.
        CameraUtility.setupCamera();
        getUserData();

        // 一度に取得してくる件数
        try
        {
            // If the constant lookup throws, the warning is logged and the default of 10 stays in
            // place.
            mItemCountPerRequest = GameConstantDataManager.Get("IN_BOX_ITEM_COUNT_PER_REQUEST").intValue;
        } catch (System.Exception e){
            UnityEngine.Debug.LogWarning("GameConstantDataManager.Get() Exception : " + e.Message);
        }

        // All panels are components on this same GameObject; only the send-history panel may be
        // absent, so only it is null-checked before initialize.
        mInBoxListPanel = (InBoxListPanel)GetComponent(typeof(InBoxListPanel));
        mInBoxListPanel.initialize(this, mItemCountPerRequest);
        mInBoxHistoryListPanel = (InBoxHistoryListPanel)GetComponent(typeof(InBoxHistoryListPanel));
        mInBoxHistoryListPanel.initialize(this);
        mInBoxFriendPanel = (InBoxFriendPanel)GetComponent(typeof(InBoxFriendPanel));
        mInBoxFriendPanel.initialize(this);
        mInBoxSendHistoryListPanel = (InBoxSendHistoryListPanel)GetComponent(typeof(InBoxSendHistoryListPanel));
        if (mInBoxSendHistoryListPanel != null) {
            mInBoxSendHistoryListPanel.initialize(this);
        }

        // メッセージセンターの作成
        mInBoxMessenger = new InBoxMessenger(this);
        
        GameStateManager.SetUseFullScreen(false);

        // 贈り物ボックスの全取得
        // 省略データ取得
        mInBoxMessenger.sendGetUserBoxItems(0, mItemCountPerRequest, MessageGetUserBoxItems.Filter.ALL);
    }

    /// <summary>
    /// Waits for the first in box item list and sets up the list panel.
    /// </summary>
    /// <returns>
    /// The <see cref="IEnumerator"/>
    /// </returns>
    public IEnumerator Start() {
        // Read here rather than in Awake; getPresentSaleManey depends on it for barcode and other
        // non-PC entries.
        barcodePlayerSalePrie = GameConstantDataManager.Get("BAR_CODE_PLAYER_SELL_GAME_POINT").intValue;
        // Polls once per frame (yield return 0) for the page requested in Awake; the loop ends
        // with break after the first non-null list, so this setup runs once.
        while (true) {
            Dictionary<int, MessageGetUserBoxItems.InBoxItemData> inBoxItemList = mInBoxMessenger.getInBoxItemList();
            if (inBoxItemList != null) {
		        // The list panel is brought in and given both the page and the total box count,
		        // which SetupItemList and the later page math use.
		        mPanelManager.BringIn((int)Panel.LIST);
                mInBoxListPanel.setup(inBoxItemList, false);
		        mInBoxListPanel.SetupItemList(inBoxItemList, mInBoxMessenger.userBoxCount);
                
                // 空データチェック
                if (inBoxItemList.Count == 0)
                {
                    setListEmptyText(true);
                }
                else
                {
                    setListEmptyText(false);
                }
                
                // In the first-bonus tutorial the first row is masked and marked with a push icon,
                // and touch scrolling is turned off so the row stays in place; if no row exists
                // yet, Update retries this.
                if (GameStateManager.IsFirstBonus) {
                    GameStateManager.IsFirstBonus = true;
                    // 先頭データ取得
                    if(mInBoxListPanel.mInBoxScrollList.Count > 0){
                        IUIListObject item = mInBoxListPanel.mInBoxScrollList.GetItem(0);
                        if(item != null){
                            InBoxListItem listItem = item.gameObject.GetComponent<InBoxListItem>();
                            if(listItem != null){
                                mInBoxListPanel.mInBoxScrollList.touchScroll = false;
                                
                                TutorialManager tm = TutorialManager.GetInstance();
                                tm.MaskScreen(listItem.gameObject,false);
                                tm.SetPushIcon(listItem.mButton.gameObject,false);
												
								InboxObject = listItem.gameObject;
								
								// プルダウン防止
								t2Pos_z = InboxObject.transform.position.z;
                            }
                        }
                    }
				}
                break;
            }
			yield return 0;
        }
    }
	
	/// <summary>
	/// Repeats Start's tutorial highlight on any frame where no row was captured yet but the scroll
	/// list now has items.
	/// </summary>
	public void Update()
	{
		if(InboxObject == null && GameStateManager.IsFirstBonus && mInBoxListPanel.mInBoxScrollList.Count > 0)
		{
			IUIListObject item = mInBoxListPanel.mInBoxScrollList.GetItem(0);
			if(item != null){
				InBoxListItem listItem = item.gameObject.GetComponent<InBoxListItem>();
				if(listItem != null){
                	mInBoxListPanel.mInBoxScrollList.touchScroll = false;
                        
                    TutorialManager tm = TutorialManager.GetInstance();
                    tm.MaskScreen(listItem.gameObject,false);
                    tm.SetPushIcon(listItem.mButton.gameObject,false);
											
					InboxObject = listItem.gameObject;
					
					// プルダウン防止
					t2Pos_z = InboxObject.transform.position.z;
				}
			}
		}
										
		// Only z is restored; x and y stay as the list sets them.
		if(InboxObject != null){
			UnityEngine.Vector3 t2pos = InboxObject.transform.position;
			t2pos.z = t2Pos_z;
			InboxObject.transform.position = t2pos;
		}
	}

    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Gets the next in box item list.
    /// </summary>
    ///////////////////////////////////////////////////////////
    public void getNextInBoxItemList()
    {
        // When the messenger is not finished, the page for now_page is refetched; offset is max(0,
        // now_page - 1) * page size, e.g. now_page 3 with 10 per page gives offset 20, and
        // now_page 0 or 1 gives 0. Otherwise the empty-list text is shown.
        if (!mInBoxMessenger.isAllCompleted()) 
        {
            setListEmptyText(false);
            // Stopping by name first keeps a single sync running; this works only because the
            // coroutine is started by its string name with one argument.
            StopCoroutine("syncNextInBoxItemList");
            StartCoroutine("syncNextInBoxItemList", UnityEngine.Mathf.Max(0, mInBoxListPanel.now_page - 1) * mItemCountPerRequest);
        }
        else
        {
            setListEmptyText(true);
        }
    }

    /// <summary>
    /// Started by name, so that StopCoroutine by name in getNextInBoxItemList cancels it.
    /// </summary>
    public IEnumerator syncNextInBoxItemList(int offset)
    {
        // 省略データ取得
        mInBoxMessenger.sendGetUserBoxItems(offset, mItemCountPerRequest, MessageGetUserBoxItems.Filter.ALL);

        // Same polling as Start, but only refreshes items and the empty text, without switching
        // panels or calling setup.
        while (true) 
        {
            Dictionary<int, MessageGetUserBoxItems.InBoxItemData> inBoxItemList = mInBoxMessenger.getInBoxItemList();
            if (inBoxItemList != null) 
            {
                mInBoxListPanel.SetupItemList(inBoxItemList, mInBoxMessenger.userBoxCount);
                // 空データチェック
                if (inBoxItemList.Count == 0)
                {
                    setListEmptyText(true);
                }
                else
                {
                    setListEmptyText(false);
                }
                break;
            }
            yield return 0;
        }
    }

    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Sets the list empty text.
    /// </summary>
    /// <param name='enable'>
    /// Enable.
    /// </param>
    ///////////////////////////////////////////////////////////
    private void setListEmptyText(bool enable)
    {
        // Passes 0 as the format argument for the empty-list text.
        if (enable)
        {
            mListEmptyText.Text = getFormatedText(INBOX_LABEL_LIST_EMPTY, 0);
        }
        else
        {
            mListEmptyText.Text = string.Empty;
        }
    }

    /// <summary>
    /// Only PC and barcode footballers are checked here; any other type returns without receiving
    /// anything.
    /// </summary>
    public void checkPlayerInBox(MessageGetUserBoxItems.InBoxItemData itemData)
    {
        if (itemData.target_type != MessageSellItem.ItemType.PC_FOOTBALLER 
            &&  itemData.target_type != MessageSellItem.ItemType.BC_FOOTBALLER)
        {
            return;
        }

        if (isPushButton)
        {
            return;
        }


        /**********************************
         * default flags setting
         ***********************************/
        duplicatedFlag = false;
        // Flags are reset before the owned-player scan so only this entry's result decides the
        // branch.
        levelUpFlag = false;
        exLevelFlag = false;
        giftPlayerData = itemData;

        /**************************
         * required items require
         ***************************/
        isPushButton = true;
        Dictionary<long, OwnedFootballerData> ownedFootballerData;
        ownedFootballerData = GameStateManager.OwnedFootballerData.Value;
        DialogManager dialogManager = DialogManager.Instance;
        /***********************
         * required require end
         ************************/

        /***************************************************
         * searching duplicated Player which already saved, 
         * parsing exlevel flag and level up flag
         *****************************************************/
        foreach (long key in ownedFootballerData.Keys)
        {
            if (ownedFootballerData[key].footballer_id == itemData.target_id)
            {
                /*******************************************
                 * is Duplicated
                 *********************************************/
                if (
                        (
                            (
                                ownedFootballerData[key].footballer_type == OwnedFootballerType.Pc
                                &&
                                itemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER
                            )
                            ||
                            (
                                ownedFootballerData[key].footballer_type == OwnedFootballerType.Barcode
                                &&
                                itemData.target_type == MessageSellItem.ItemType.BC_FOOTBALLER
                            )
                        )
                    )
                {
                    duplicatedFlag = true;
                }

                /*********************************************
                 * is exLevelUp
                 **********************************************/
                if (ownedFootballerData[key].is_extra_level == 1)
                {
                    exLevelFlag = true;
                }

                /*********************************************
                 * is levelup
                 **********************************************/
                if (ownedFootballerData[key].level < ownedFootballerData[key].levelMax)
                {
                    levelUpFlag = true;
                }
                break;
            }


        }
        /*****************************
         * searching & parsing level end
         *******************************/
        /*******************************
         * case : GameLimit FootBaller
         ********************************/
        if( duplicatedFlag &&
            exLevelFlag &&
            !levelUpFlag)
        {
            dialogManager.CallAppliDialog(TextDataManager.Change(INBOX_MESSAGE_LEVELUP_LIMIT),
            SystemDialog.AppearanceType.Warning,
            SystemDialog.ButtonType.Ok, null);
            isPushButton = false;
        }
        /*********************************
         * case : we can receive target
         **********************************/
        else
        {
            // Cleared before calling receiveInBox, which returns at once while the guard is set.
            isPushButton = false;
            receiveInBox(itemData);
        }
    }

    /// <summary>
    /// Confirm-dialog callback from receiveStartInBox; only Yes sends the extra level-up with the
    /// stone id chosen there, any other result sends nothing.
    /// </summary>
    public void ExLevelUp(Dialog dialog , int result)
    {
        if (result == Dialog.RESULT_YES)
        {
            mInBoxMessenger.sendReceivePlayerExLevelUp(giftPlayerData, userExLevelId);
        }
    }
    /// <summary>
    /// Confirm-dialog callback for the plain level-up case; only Yes sends the request.
    /// </summary>
    public void LevelUp(Dialog dialog , int result)
    {
        if (result == Dialog.RESULT_YES)
        {
            mInBoxMessenger.sendReceivePlayerLevelUp(giftPlayerData);
        }
    }
    
    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Receives the in box.
    /// </summary>
    /// <param name='itemData'>
    /// Item data.
    /// </param>
    ///////////////////////////////////////////////////////////
    public void receiveInBox(MessageGetUserBoxItems.InBoxItemData itemData)
    {
        string name;
        // Holds the guard from here until a limit dialog, the present confirm callback or
        // receiveStartInBox clears it.
        if(isPushButton) return;
		isPushButton = true;

        // 所持上限判定
        if (itemData.target_type != MessageSellItem.ItemType.ITEM)
        {

            //////////////////////////////////////////////
            // プレイヤー以外は上限判定をしないのでここで受け取り判定をする
            //////////////////////////////////////////////
            // プレイヤーなら購入重複判定をするので、プレイヤー以外はこのままOKで受け取り処理に進む
            // プレイヤー名のゲット
            name = itemData.name;
            // PC footballers take their name from the master data; other types keep the name
            // carried by the inbox entry.
            if (itemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER) {
                name = PcFootballerDataManager.Get(itemData.target_id).name;
            }

            // Computed for every non-item, but only the PRESENT branch below uses it.
            price = PlayerCostGet(itemData);

            // プレゼントの場合 お金が足りなければ失敗 クラブマネーが消費される
            if (itemData.reason_id == MessageGetUserBoxItems.Reason.PRESENT)
            {
                var msg = string.Format(
                    TextDataManager.Change("C_INBOX_MESSAGE_CONFIRM_CLUB_MONEY"),
                    price);

                var dialogManager = DialogManager.Instance;
                dialogManager.CallAppliDialog(
                    msg,
                    SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
                    delegate (Dialog dialog, int result)
                    {
                        // Cleared on any answer so a No or the shortage warning does not leave the
                        // screen locked.
                        isPushButton = false;
                        if (result == Dialog.RESULT_YES)
                        {
                            if (!checkClubMoney(price, false))
                            {
                                // 金貨不足
                                dialogManager.CallAppliDialog(TextDataManager.Change("C_PRESENT_MESSAGE_LESS_CLUB_MONEY"),
                                    SystemDialog.AppearanceType.Warning,
                                    SystemDialog.ButtonType.Ok, null,
                                    0.0f);
                            }
                            else
                            {
                                receiveStartInBox(itemData, name);
                            }
                        }
                    });
                return;
            }
        }
        // アイテムの場合
        else
        {
            // Items never take the level-up branches in receiveStartInBox, so the player flags are
            // cleared here.
            levelupFlagsInitiater();

            ItemData item = ItemDataManager.Get(itemData.target_id);
            name = item.name;

            // Display name gets the count: friend points as "Name 50pt" for cnt 50, other items as
            // "Name x3" for cnt 3; a cnt of 0 or less adds nothing.
            if (itemData.cnt > 0)
            {
                if(item.category_id == ItemCategoryId.FRIEND_POINT) {
                    name += " " + itemData.cnt.ToString() + "pt";
                } else {
                    name += " x" + itemData.cnt;
                }
            }

            // 上限チェック
            if (item.category_id == ItemCategoryId.FRIEND_POINT) {
                int maxFriendPoint = GameConstantDataManager.Get("MAX_FRIEND_POINT").intValue;
                int haveItemCnt = GameStateManager.HaveItemStack(item.id) + itemData.cnt;
                if (haveItemCnt > maxFriendPoint) {
                    var dialogManager = DialogManager.Instance;
                    dialogManager.CallAppliDialog(
                        string.Format(TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), item.name),
                        SystemDialog.AppearanceType.Warning,
                        SystemDialog.ButtonType.Ok);
                    isPushButton = false;
                    return;
                }
            }
            else if (item.category_id == ItemCategoryId.BFB_POINT)
            {
                // BFB points are held in UserData.Money, so that balance, not an item stack, is
                // tested against MAX_BFB_POINT.
                UserData userData = GameStateManager.UserData.Value;
                int maxBfbPoint = GameConstantDataManager.Get("MAX_BFB_POINT").intValue;
                long bfbPointValue = userData.Money + itemData.cnt;
                if (bfbPointValue > maxBfbPoint)
                {
                    var dialogManager = DialogManager.Instance;
                    dialogManager.CallAppliDialog(
                        string.Format(TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), item.name),
                        SystemDialog.AppearanceType.Warning,
                        SystemDialog.ButtonType.Ok);
                    isPushButton = false;
                    return;
                }
            }
            else if (item.category_id == ItemCategoryId.CLUB_MONEY)
            {
                // Club money checks game_point plus count against MAX_GAME_POINT, read as an int
                // and widened to long.
                UserData userData = GameStateManager.UserData.Value;
                long maxClubMoney = GameConstantDataManager.Get("MAX_GAME_POINT").intValue;
                long clubMoneyValue = userData.game_point + itemData.cnt;
                if (clubMoneyValue > maxClubMoney)
                {
                    var dialogManager = DialogManager.Instance;
                    dialogManager.CallAppliDialog(
                        string.Format(TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), item.name),
                        SystemDialog.AppearanceType.Warning,
                        SystemDialog.ButtonType.Ok);
                    isPushButton = false;
                    return;
                }
            }
            else if(
                item.category_id == ItemCategoryId.GACHA_LOW ||
                item.category_id == ItemCategoryId.GACHA_MID ||
                item.category_id == ItemCategoryId.GACHA_HIG
            )
            {
                //  上限判定をスキップする
            }
            else
            {
                // Every other non-gacha item is capped by MAX_ITEM_STACK on held stack plus
                // incoming count.
                int maxItemStack = GameConstantDataManager.Get("MAX_ITEM_STACK").intValue;
                int haveItemCnt = GameStateManager.HaveItemStack(item.id) + itemData.cnt;
                if (haveItemCnt > maxItemStack)
                {
                    var dialogManager = DialogManager.Instance;
                    dialogManager.CallAppliDialog(
                        string.Format(TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), item.name),
                        SystemDialog.AppearanceType.Warning,
                        SystemDialog.ButtonType.Ok);
                    isPushButton = false;
                    return;
                }
            }
        }
        //////////////////////////////////////////////
        // プレイヤー以外は上限判定をしないのでここで受け取り判定をする
        //////////////////////////////////////////////
        receiveStartInBox(itemData, name);
    }

    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Receives the multi in box.
    /// </summary>
    ///////////////////////////////////////////////////////////
    public void receiveMultiInBoxItem()
    {
        // Receives only friend-point and BFB-point entries from the currently loaded page in one
        // request.
        if(isPushButton) return;

        isPushButton = true;

        Dictionary<int, MessageGetUserBoxItems.InBoxItemData> inBoxItemList = mInBoxMessenger.getInBoxItemList();

        // Maps each currency item id to [max, running total]; running totals start at the current
        // holdings and grow as entries are added.
        Dictionary<int, List<int>> currencyDataMap = new Dictionary<int, List<int>>();
        int itemId_friendPoint = GameConstantDataManager.Get("FRIEND_POINT_ITEM_ID").intValue;
        int itemId_bfbPoint = GameConstantDataManager.Get("BFB_POINT_ITEM_ID").intValue;
        int maxFriendPoint = GameConstantDataManager.Get("MAX_FRIEND_POINT").intValue;
        int friendPoint = GameStateManager.HaveItemStack(GameConstantDataManager.Get("FRIEND_POINT_ITEM_ID").intValue);
        int maxMoney = GameConstantDataManager.Get("MAX_BFB_POINT").intValue;
        int money = GameStateManager.UserData.Value.Money;
        currencyDataMap.Add(itemId_friendPoint, new List<int> { maxFriendPoint, friendPoint });
        currencyDataMap.Add(itemId_bfbPoint, new List<int> { maxMoney, money });

        // Per-request cap: MAX_RECEIVE_INBOX_NUM when defined, else RECEIVE_INBOX_MAX.
        int max_receive_count = RECEIVE_INBOX_MAX;
        if (GameConstantDataManager.ContainsId("MAX_RECEIVE_INBOX_NUM"))
        {
            max_receive_count = GameConstantDataManager.Get("MAX_RECEIVE_INBOX_NUM").intValue;
        }

        List<int> receiveIdList = new List<int>();

        ItemData friendItem = ItemDataManager.Get(itemId_friendPoint);
        ItemData moneyItem = ItemDataManager.Get(itemId_bfbPoint);
        // Non-currency entries are skipped. If any running total passes its max, a warning shows
        // and the whole request is dropped, including entries already collected; e.g. max 1000,
        // held 950, two entries of 30 reach 980 then 1010 and nothing is sent.
        foreach (KeyValuePair<int, MessageGetUserBoxItems.InBoxItemData> kvp in inBoxItemList) {

            // Only the two currency ids reach the limit check, so any id other than the
            // friend-point item names the money item.
            ItemData viewItemData = (kvp.Value.target_id == itemId_friendPoint ? friendItem : moneyItem);

            if (kvp.Value.target_type == MessageSellItem.ItemType.ITEM && currencyDataMap.ContainsKey(kvp.Value.target_id))
            {
                currencyDataMap[kvp.Value.target_id][1] += kvp.Value.cnt;
            }
            else
            {
                continue;
            }
            if (currencyDataMap[kvp.Value.target_id][1] > currencyDataMap[kvp.Value.target_id][0])
            {
                var dialogManager = DialogManager.Instance;
                dialogManager.CallAppliDialog(
                    string.Format(TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), viewItemData.name),
                    SystemDialog.AppearanceType.Warning,
                    SystemDialog.ButtonType.Ok);
                isPushButton = false;
                return;
            }

            receiveIdList.Add(kvp.Value.id);

            
            // Collecting stops once the cap is reached; the rest stay in the box.
            if (receiveIdList.Count >= max_receive_count)
            {
                break;
            }
        }


        // After a send the guard stays set until the multi-result dialog closes; with nothing to
        // send it is cleared here.
        if (receiveIdList.Count > 0)
        {
            mInBoxMessenger.sendReceiveMultiUserBoxItem(receiveIdList);
        }
        else
        {
            isPushButton = false;
        }
    }

    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Receives the in box.
    /// </summary>
    /// <param name='itemData'>
    /// Item data.
    /// </param>
    /// <param name='name'>
    /// 名前.
    /// </param>
    ///////////////////////////////////////////////////////////
    public void receiveStartInBox(MessageGetUserBoxItems.InBoxItemData itemData, string name)
    {
        /*****************************
         * default userExLevelId setting
         *******************************/
        giftPlayerData = itemData;
        // Reset so a stone id from an earlier extra level-up confirm is not sent again.
        userExLevelId = 0;
        /***********************
         * required items require
         ************************/
        var dialogManager = DialogManager.Instance;

        string massege = string.Empty;

        Dialog.Callback resultMethod = null;

        SystemDialog.ButtonType btnType = SystemDialog.ButtonType.Ok;

        SystemDialog.AppearanceType appearType = SystemDialog.AppearanceType.Non;

        // バーコード選手は選手マスターに無いので、費用と同じくレアリティ 1 として石を選ぶ
        int playerRarity = itemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER ? PcFootballerDataManager.Get(itemData.target_id).rarity_id : 1;

        // Maps rarity 1 to 7 to [LEVEL_UP_STONE_FROM_ID + rarity, SELF_LEVEL_UP_STONE_FROM_ID +
        // rarity], e.g. rarity 3 gives both bases plus 3. playerRarity above is the master rarity
        // for PC footballers and 1 otherwise. Left empty for items, whose flags are cleared so it
        // is never indexed.
        Dictionary<int, int[]> levelupStoneItemIdDic = new Dictionary<int, int[]>();
        /*******************************
         * all rairity having itemId parsing
         ********************************/
        if (itemData.target_type != MessageSellItem.ItemType.ITEM)
        {
            // Loop bounds give keys 1 through 7 inclusive.
            for (int i = 1; i < 8; i++)
            {
              levelupStoneItemIdDic.Add(
                  i,
                  new int[]
                  {
                    GameConstantDataManager.Get("LEVEL_UP_STONE_FROM_ID").intValue + i,
                    GameConstantDataManager.Get("SELF_LEVEL_UP_STONE_FROM_ID").intValue + i
                  }
              );
            }
        }
        /***********************
         * required require end
         ************************/
        isPushButton = false;
        /*******************************
         * case : GameLimit FootBaller
         ********************************/
        if (duplicatedFlag &&
            !exLevelFlag &&
            !levelUpFlag)
        {
            // A duplicate that cannot level normally defaults to a no-stone warning with no
            // callback, so OK only closes it.
            massege = TextDataManager.Change(INBOX_MESSAGE_NO_LEVELUP_STONE);
            appearType = SystemDialog.AppearanceType.Warning;
            btnType = SystemDialog.ButtonType.OkRed;
            /******************************
             * get rairity & search normal, exlevel stone
             **********************************/
            int itemNum = 0;
            // The self stone for this rarity is preferred; only if none is held does the normal
            // stone id replace it.
            userExLevelId = levelupStoneItemIdDic[playerRarity][1];
            itemNum = GameStateManager.HaveItemStack(userExLevelId);

            //  EXレベルアップアイテムが無かったら通常に落とす
            if (itemNum == 0)
            {
                userExLevelId = levelupStoneItemIdDic[playerRarity][0];
                itemNum = GameStateManager.HaveItemStack(levelupStoneItemIdDic[playerRarity][0]);
            }
            
            // Holding either stone turns the warning into a Yes/No confirm whose Yes runs
            // ExLevelUp with userExLevelId.
            if (itemNum != 0)
            {

                massege = TextDataManager.Change(INBOX_MESSAGE_EXLEVELUP_CONFIRM);
                appearType = SystemDialog.AppearanceType.Confirm;
                btnType = SystemDialog.ButtonType.YesNo;
                resultMethod = ExLevelUp;
            }
        }
        else if (duplicatedFlag && levelUpFlag)
        {
            // A duplicate that still has levels to gain asks to confirm a normal level-up via
            // LevelUp.
            massege = TextDataManager.Change(INBOX_MESSAGE_LEVELUP_CONFIRM);
            appearType = SystemDialog.AppearanceType.Confirm;
            btnType = SystemDialog.ButtonType.YesNo;
            resultMethod = LevelUp;
        }
        /*********************************
         * case : we can receive target
         **********************************/
        else
        {
            // Plain receive: the result text is prepared now and the dialog shows once the server
            // answers; isPushButton is set again until that dialog is closed.
            isPushButton = true;
            // The received name fills the result text now; receivedInBox shows it after the server
            // responds.
            mResultMessage = getFormatedText(INBOX_MESSAGE_RESULT_RECEIVED, name);
            mInBoxMessenger.sendReceiveUserBoxItem(itemData);
            return;
        }
            // Shown only for the two duplicate cases; the plain receive returned above.
            dialogManager.CallAppliDialog(massege, appearType,
            btnType,resultMethod);
    }

    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Receiveds the in box.
    /// </summary>
    /// <param name='itemData'>
    /// 情報.
    /// </param>
    /// <param name='_user'>
    /// _user.
    /// </param>
    ///////////////////////////////////////////////////////////
    public void receivedInBox(MessageGetUserBoxItems.InBoxItemData itemData, UserData _user)
    {
        // Server response for a plain receive: the shared UserData takes the server's game_point
        // and Money, then getUserData re-reads mClubMoney so later cost checks see the deducted
        // balance. With no UserData the update is skipped but the dialog still shows.
        UnityEngine.Debug.Log("mClubMoney ; " + mClubMoney);
        UnityEngine.Debug.Log("user.game_point ; " +_user.game_point);

        // クラブマネーを引いて更新
        UserData userdata = GameStateManager.UserData.Value;
        if (userdata != null)
        {
            userdata.game_point = _user.game_point;
            userdata.Money = _user.Money;
            getUserData();
        }
        showReceivedDialog(itemData,true);

    }

    /// <summary>
    /// Same balance update as receivedInBox, taken from the multi-receive message's MyData, before
    /// the summary dialog.
    /// </summary>
    public void receivedMutiInBoxItem(Message message)
    {
        MessageReceiveMultiUserBoxItem receiveMultiItemData = (MessageReceiveMultiUserBoxItem)message;

        UserData userdata = GameStateManager.UserData.Value;
        if (userdata != null)
        {
            userdata.game_point = receiveMultiItemData.MyData.game_point;
            userdata.Money = receiveMultiItemData.MyData.Money;
            getUserData();
        }
        showReceivedMultiInboxDialog(message);
    }
    
    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Saleds the in box.
    /// </summary>
    /// <param name='itemData'>
    /// 情報.
    /// </param>
    ///////////////////////////////////////////////////////////
    public void saleInBox(MessageGetUserBoxItems.InBoxItemData itemData)
    {
        // 軽い二重送信防止
        if(isPushButton) return;
        // Set and cleared within this call, so the guard covers only building the message; the
        // sale dialog itself is not held by it.
        isPushButton = true;
        
        // Price shown is getPresentSaleManey's, so a present shows its present sale price rather
        // than the master sell price.
        int gainPrice = getPresentSaleManey(itemData);

        string dialogMsg = string.Empty;
        string tname = itemData.name;
        if(itemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER){
            PcFootballerData pdata = PcFootballerDataManager.Get(itemData.target_id);
            if(pdata != null) tname = pdata.name;
        }
        // Format argument 0 is the price and argument 1 the display name.
        dialogMsg = string.Format(TextDataManager.Change("C_INBOX__MESSAGE_CONFIRM_SELL"), gainPrice, tname);
        
        showSaleConfirmDialog(itemData,dialogMsg);
        
        // 軽い二重送信防止
        isPushButton = false;
    }
    
    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Requests the player sale.
    /// </summary>
    /// <param name='itemData'>
    /// 情報.
    /// </param>
    /// <param name='isSamePlayerExist'>
    /// Is same player exist.
    /// </param>
    ///////////////////////////////////////////////////////////
    public void requestPlayerSale(MessageGetUserBoxItems.InBoxItemData itemData, bool isSamePlayerExist)
    {
        // With the same player already owned the sale confirm opens with the EX text; otherwise
        // the user is asked whether to jump to the PlayerList scene. The guard is cleared in
        // either case.
        string confirmMessageId = isSamePlayerExist ? INBOX_MESSAGE_SALE_CONFIRM_EX : INBOX_MESSAGE_SALE_CONFIRM;

        if (isSamePlayerExist)
        {
            showSaleConfirmDialog(itemData, getFormatedText(confirmMessageId, 0));
        }
        else
        {
            var dialogManager = DialogManager.Instance;
            dialogManager.CallAppliDialog(
                TextDataManager.Change("C_INBOX_MESSAGE_JUMP_PLAYERLIST_CONFIRM"),
                SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
                delegate (Dialog dialog, int result)
                {
                    if (result == Dialog.RESULT_YES)
                    {
                        GameStateManager.GotoScene(GameScene.PlayerList);
                    }
                });
        }

        isPushButton = false;
    }

    /// <summary>
    /// 選手がレベルアップした時の結果受け取り
    /// ここでのみ失われたクラブマネーを返す
    /// </summary>
    public void receivedFootBallerLevelUp(MessageGetUserBoxItems.InBoxItemData itemData,
        int old_level, int new_level,
        UserData _user, //  ユーザ情報
        bool isPresentOk, bool exLevelUp=false)
    {
        // The message text depends on isPresentOk; an extra level-up shows an empty text because
        // its dialog uses the ExLevelUp appearance instead.
        string levelupMessageId = string.Empty;
        if (isPresentOk)
        {
            levelupMessageId = "C_GACHA_MESSAGE_LEVEL_UP_MY_GOLD_GACHA";
        }
        else
        {
            levelupMessageId = "C_GACHA_MESSAGE_LEVEL_UP";
        }


        if (exLevelUp) mResultMessage = string.Empty;
        else mResultMessage = 
            string.Format(
                TextDataManager.Change(levelupMessageId),
                new_level);

        // クラブマネーを引いて更新
        UserData userdata = GameStateManager.UserData.Value;
        // Only game_point is copied from the server data here, unlike receivedInBox, which also
        // copies Money.
        if (userdata != null)
        {
            userdata.game_point = _user.game_point;
            getUserData();
        }
        showReceivedDialog(itemData,true, exLevelUp);
    }

    ///////////////////////////////////////////////////////////
    /// <summary>
    /// プレイヤーのゲットする金貨を返す
    /// </summary>
    /// <returns>入手金貨</returns>
    /// <param name='itemData'>情報</param>
    ///////////////////////////////////////////////////////////
    private int PlayerCostGet(MessageGetUserBoxItems.InBoxItemData itemData)
    {
        // Receive cost lookup by footballer type and rarity: PC uses the master rarity, barcode
        // uses rarity 1, and other types query type 0 with rarity 1. No cost row gives 0. Example:
        // a rarity-4 PC returns the receive_cost of row (Pc, 4).
        int getMoney = 0;
        int rarity = 1;
        int footballerType = 0;

        if (itemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER)
        {
            footballerType = (int)OwnedFootballerType.Pc;
            PcFootballerData pdata = PcFootballerDataManager.Get(itemData.target_id);
            if (pdata != null)
            {
                rarity = pdata.rarity_id;
            }
        }
        else if (itemData.target_type == MessageSellItem.ItemType.BC_FOOTBALLER)
        {
            footballerType = (int)OwnedFootballerType.Barcode;
        }
        FootballersPresentCostData costdata = FootballersPresentCostDataManager.Get(footballerType, rarity);
        if (costdata != null)
        {
            getMoney = costdata.receive_cost;// 購入金額
        }
        return getMoney;
    }

    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Shows the sale confirm dialog.
    /// </summary>
    /// <param name='itemData'>
    /// 情報.
    /// </param>
    /// <param name='saleMessage'>
    /// Sale message.
    /// </param>
    ///////////////////////////////////////////////////////////
    private void showSaleConfirmDialog(MessageGetUserBoxItems.InBoxItemData itemData, string saleMessage)
    {
        // Nothing is shown if no dialog prefab is assigned; otherwise each call instantiates a new
        // copy of the prefab.
        if (mPlayerSaleDialog != null)
        {
            var playerSaleDialog = (PlayerSaleDialog)Instantiate(mPlayerSaleDialog);

            var footballerName = itemData.name;
            if (itemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER)
            {
                PcFootballerData pdata = PcFootballerDataManager.Get(itemData.target_id);
                if (pdata != null)
                {
                    footballerName = pdata.name;
                }
            }


            int gainPrice = getPresentSaleManey(itemData);

            playerSaleDialog.InitSelectSalesPanel(saleMessage, gainPrice, itemData.target_type,itemData.target_id);

            // For a PC sale with return type 1, the sell item and count from the master data are
            // checked against the holding limit; if over, a warning shows, nothing is sent and the
            // sale dialog stays open.
            playerSaleDialog.SetSaleConfirmCallBack((saleReturnType) => {
                // プレイヤーで、受け取った場合に上限判定を行う
                if ((saleReturnType == 1)
                    && (itemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER))
                {
                    PcFootballerData pdata = PcFootballerDataManager.Get(itemData.target_id);
                    ItemData itemdata = ItemDataManager.Get(pdata.sell_item_id);
                    if (ItemDataManager.IsOverMax(itemdata, pdata.sell_item_count))
                    {
                        DialogManager dialogManager = DialogManager.Instance;
                        dialogManager.CallAppliDialog(
                            string.Format(TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), itemdata.name),
                            SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok);
                        return;
                    }
                }

                // The response gives the server club money total, an item id and a count. Money
                // above 0 is reconciled by exchangeClubMoney and written to UserData; an item id
                // above 0 adds to the stack. If both arrive, the item message replaces the money
                // message.
                mInBoxMessenger.sendSellUserBoxItem(itemData, saleReturnType, (clubMoney, itemID, itemCount) => {                            
                    if (clubMoney > 0)
                    {
                        exchangeClubMoney(itemData, clubMoney);
                        updateUserData();
                        mResultMessage = getFormatedText(INBOX_MESSAGE_SALE_CONPLETED, footballerName);
                    }

                    if (itemID > 0)
                    {
                        GameStateManager.IncItemStack(itemID, itemCount);
                        ItemData sellItemData = ItemDataManager.Get(itemID);
                        mResultMessage = string.Format(TextDataManager.Change(INBOX_MESSAGE_SALE_ITEM_COMPLETED), sellItemData.name, itemCount, footballerName);
                    }     

            

                    //  ダイアログ削除
                    if (playerSaleDialog != null)
                    {
                        // The sale dialog is destroyed before the result dialog opens; _isReceived
                        // false marks this as a sale result.
                        UnityEngine.Object.Destroy(playerSaleDialog.gameObject);
                    }


                    showReceivedDialog(itemData,false);
                });
            });

            // This callback only destroys the dialog; no sale request is sent from it.
            playerSaleDialog.SetCallBack(() => {
                UnityEngine.Debug.LogError(playerSaleDialog + ":");
                if (playerSaleDialog != null)
                {
                    UnityEngine.Object.Destroy(playerSaleDialog.gameObject);
                }
            });
        }
        
    }

    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Shows the received dialog.
    /// </summary>
    /// <param name='itemData'>
    /// 情報.
    /// </param>
    /// <param name='_isReceived'>
    /// is received.
    /// </param>
    ///////////////////////////////////////////////////////////
    private void showReceivedDialog(MessageGetUserBoxItems.InBoxItemData itemData,bool _isReceived, bool exLevelFlag = false)
    {
        // Information look with an OK button by default; an extra level-up uses the ExLevelUp look
        // with OkRed.
        var dialogManager = DialogManager.Instance;
        SystemDialog.AppearanceType appearType = SystemDialog.AppearanceType.Infomation;
        SystemDialog.ButtonType btnType = SystemDialog.ButtonType.Ok;
        if (exLevelFlag)
        {
            appearType = SystemDialog.AppearanceType.ExLevelUp;
            btnType = SystemDialog.ButtonType.OkRed;
        }
        //-------------------------------------------------------
        // リスト更新
        //-------------------------------------------------------
        mInBoxListPanel.max_page = (mInBoxMessenger.userBoxCount - 1) % mItemCountPerRequest == 0 ? UnityEngine.Mathf.Max(1, (mInBoxMessenger.userBoxCount - 1) / mItemCountPerRequest) : UnityEngine.Mathf.Max(1, (mInBoxMessenger.userBoxCount - 1) / mItemCountPerRequest + 1);
        // max_page was just set to the ceiling of (userBoxCount - 1) / page size, at least 1, to
        // count the box after the received entry leaves it; e.g. 21 entries at 10 per page give 20
        // and 2 pages, 22 give 21 and 3 pages. now_page is clamped so it never points past the
        // last page.
        if (mInBoxListPanel.max_page < mInBoxListPanel.now_page) 
        {
            mInBoxListPanel.now_page = mInBoxListPanel.max_page;
        }
        UnityEngine.Debug.Log(mInBoxListPanel.max_page + ":" + mInBoxListPanel.now_page);

        // The close handler refreshes the list and is the point where the guard from a plain
        // receive is released.
        dialogManager.CallAppliDialog(mResultMessage, appearType, btnType,
        (dialog, result) =>
        {

            // Tutorial path: the mask is cleared, and when reSetup reports a change the first
            // bonus ends and, if ENABLE_TUTORIAL2 is 1, the second tutorial starts.
            if (GameStateManager.IsFirstBonus)
            {
                TutorialManager.GetInstance().ResetMask();
                if (mInBoxListPanel.reSetup(itemData))
                {
                    GameStateManager.IsFirstBonus = false;
                    mInBoxListPanel.reSetup(itemData);
                    UnityEngine.Debug.Log("in listPanel");
                    if (GameConstantDataManager.ContainsId("ENABLE_TUTORIAL2") && 
						GameConstantDataManager.Get("ENABLE_TUTORIAL2").intValue == 1)
                    {
                        StartT2Scene();
                    }
                }
                isPushButton = false;
            }
            else
            {
                //-------------------------------------------------------
                // サーバに更新要求
                //-------------------------------------------------------
                if (mInBoxListPanel.reSetup(itemData))
                {
                    // now_page is stepped back one before refetching, and getNextInBoxItemList
                    // subtracts one more when computing the offset; e.g. page 3 becomes 2 and
                    // fetches from offset 10 with 10 per page.
                    mInBoxListPanel.now_page = UnityEngine.Mathf.Max(0, mInBoxListPanel.now_page - 1);
                    getNextInBoxItemList();
                }
                isPushButton = false;
            }

        });
    }

    private void showReceivedMultiInboxDialog(Message message)
    {
        var dialogManager = DialogManager.Instance;
        SystemDialog.AppearanceType appearType = SystemDialog.AppearanceType.Infomation;
        SystemDialog.ButtonType btnType = SystemDialog.ButtonType.Ok;

        // max_page is computed as in showReceivedDialog, but subtracts the count of successfully
        // received ids; e.g. 35 entries with 10 received leave 25 and 3 pages.
        MessageReceiveMultiUserBoxItem receiveMultiItemData = (MessageReceiveMultiUserBoxItem)message;

        //-------------------------------------------------------
        // リスト更新
        //-------------------------------------------------------
        mInBoxListPanel.max_page = (mInBoxMessenger.userBoxCount - receiveMultiItemData.SuccessReceivedID.Count) % mItemCountPerRequest == 0 
            ? UnityEngine.Mathf.Max(1, (mInBoxMessenger.userBoxCount - receiveMultiItemData.SuccessReceivedID.Count) / mItemCountPerRequest) 
            : UnityEngine.Mathf.Max(1, (mInBoxMessenger.userBoxCount - receiveMultiItemData.SuccessReceivedID.Count) / mItemCountPerRequest + 1);

        if (mInBoxListPanel.max_page < mInBoxListPanel.now_page)
        {
            mInBoxListPanel.now_page = mInBoxListPanel.max_page;
        }

        UnityEngine.Debug.Log(mInBoxListPanel.max_page + ":" + mInBoxListPanel.now_page);

        ItemData friendItem = ItemDataManager.Get(GameConstantDataManager.Get("FRIEND_POINT_ITEM_ID").intValue);
        ItemData moneyItem = ItemDataManager.Get(GameConstantDataManager.Get("BFB_POINT_ITEM_ID").intValue);
        /********************
         * add result message
         **********************/
        string formatMsg = string.Empty;
        // One summary line is appended per currency with a positive total; money uses " x " and
        // friend points add "pt".
        if (receiveMultiItemData.TotalMoney > 0)
        {
            formatMsg += "\n" + moneyItem.name + " x " + receiveMultiItemData.TotalMoney;
        }
        if (receiveMultiItemData.TotalPoint > 0)
        {
            formatMsg += "\n" + friendItem.name + " x " + receiveMultiItemData.TotalPoint + "pt";
        }

        mResultMessage = TextDataManager.Change(INBOX_MESSAGE_RESULT_MULTI_RECEIVED) + formatMsg;
        dialogManager.CallAppliDialog(mResultMessage, appearType, btnType,
        (dialog, result) =>
        {
            //-------------------------------------------------------
            // リストでデータを再構成
            //-------------------------------------------------------

            if (mInBoxListPanel.reSetup(null))
            {
                // Same step back and refetch as the single-receive dialog; the guard held since
                // receiveMultiInBoxItem is released after it.
                mInBoxListPanel.now_page = UnityEngine.Mathf.Max(0, mInBoxListPanel.now_page - 1);
                //-------------------------------------------------------
                // サーバに更新要求
                //-------------------------------------------------------
                getNextInBoxItemList();
            }


            isPushButton = false;
        });

    }

    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Gets the user data.
    /// </summary>
    ///////////////////////////////////////////////////////////
    private void getUserData()
    {
        // クラブマネー取得
        UserData userdata = GameStateManager.UserData.Value;
        // Missing UserData gives a balance of 0, so any positive cost fails checkClubMoney.
        if (userdata != null)
        {
            mClubMoney = userdata.game_point ;
        }
        else
        {
            mClubMoney = 0;
        }
    }

    /// <summary>
    /// クラブマネーの更新
    /// </summary>
    public void updateUserData()
    {
        // Writes the local balance back; exchangeClubMoney runs first so the value written already
        // matches the server total.
        UserData userdata = GameStateManager.UserData.Value;
        if (userdata != null)
        {
            userdata.game_point = mClubMoney;
        }
    }


    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Checks the club money.
    /// </summary>
    /// <param name='cost'>Cost.</param>
    /// <param name='_pay'>コスト使用</param>
    /// <returns>
    /// The club money.
    /// </returns>
    ///////////////////////////////////////////////////////////
    public bool checkClubMoney(int cost, bool _pay)
    {
        // Fails without change when the balance is short; with _pay true the cost is deducted.
        // Example: 500 with cost 300 and pay leaves 200 and returns true; cost 600 returns false
        // and keeps 500.
        if (mClubMoney < cost)
        {
            return false;
        }
        if (_pay)
        {
            mClubMoney -= cost;
        }
        return true;
    }

    /// <summary>
    /// プレゼント金額を取る
    /// </summary>
    public int getPresentSaleManey(MessageGetUserBoxItems.InBoxItemData itemData)
    {
        // Starts at the barcode price and switches to the master sell_price for PC. For presents
        // the price becomes present_sale_price from the cost row (Pc, rarity) or (Barcode, 1), and
        // 0 if that row is missing.
        int gainPrice = this.barcodePlayerSalePrie;
        int getPrice = 0;
        if (itemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER)
        {
            PcFootballerData pdata = PcFootballerDataManager.Get(itemData.target_id);
            gainPrice = pdata.sell_price;
            // プレゼントではなく貰う場合の価格
            var data = FootballersPresentCostDataManager.Get((int)OwnedFootballerType.Pc, pdata.rarity_id);
            if (data != null)
            {
                getPrice = data.present_sale_price;// 購入金額
            }
        }
        else
        {
            var data = FootballersPresentCostDataManager.Get((int)OwnedFootballerType.Barcode, 1);
            if (data != null)
            {
                getPrice = data.present_sale_price;// 購入金額
            }
        }
        // プレゼントならプレゼントで貰った時の金額
        if (itemData.reason_id == MessageGetUserBoxItems.Reason.PRESENT)
        {
            gainPrice = getPrice;
        }
        return gainPrice;
    }

    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Exchanges the club money.
    /// </summary>
    /// <param name='itemData'>
    /// 情報.
    /// </param>
    /// <param name='gotClubMoney'>
    /// Got club money.
    /// </param>
    ///////////////////////////////////////////////////////////
    public void exchangeClubMoney(MessageGetUserBoxItems.InBoxItemData itemData, int gotClubMoney)
    {
        // Adds the client-side sale price, clamps to MAX_GAME_POINT read as a long, then compares
        // with gotClubMoney, the server total. Example: 1000 plus 200 matching a server 1200 keeps
        // 1200; a server 1150 is logged as a mismatch and adopted, so the server value decides the
        // result.
        int gainPrice = getPresentSaleManey(itemData);

        UnityEngine.Debug.LogWarning("exchangeClubMoney sell_price" + gainPrice);
        UnityEngine.Debug.LogWarning("exchangeClubMoney mClubMoney" + mClubMoney);

        mClubMoney += gainPrice;

        //--------------------------------------------------
        // 上限チェック
        //--------------------------------------------------
        long maxClubMoney = GameConstantDataManager.Get("MAX_GAME_POINT").longValue;
        if (mClubMoney > maxClubMoney)
        {
            mClubMoney = maxClubMoney;
        }

        if (mClubMoney == gotClubMoney) return;

        UnityEngine.Debug.LogWarning("exchangeClubMoney mClubMoney" + mClubMoney);
        if (mClubMoney != gotClubMoney)
        {
            UnityEngine.Debug.LogError("Differential Club Money between client and server! ("+ mClubMoney + " != " + gotClubMoney + ")");

            // クラブマネーをサーバ側からのものに合わせる
            mClubMoney = gotClubMoney;
        }
    }
    
    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Gets the formated text.
    /// </summary>
    /// <returns>
    /// The formated text.
    /// </returns>
    /// <param name='textId'>
    /// 情報ID.
    /// </param>
    /// <param name='arg'>
    /// 引数.
    /// </param>
    /// <typeparam name='T'>
    /// テンプレート.
    /// </typeparam>
    ///////////////////////////////////////////////////////////
    public static string getFormatedText<T>(string textId, T arg)
    {
        // Resolves the text id and formats it with a single argument at index 0.
        return string.Format(TextDataManager.Change(textId), arg);
    }
    
    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Starts the T2 scene.
    /// </summary>
    ///////////////////////////////////////////////////////////
    private void StartT2Scene()
    {
        // まずGameObjectを生成する
            UnityEngine.Object prefabObject = UnityEngine.Resources.Load(Tutorial2Scene.PREFAB_PATH);
            // The tutorial scene is loaded from Tutorial2Scene.PREFAB_PATH and instantiated; the
            // instance is then found by type, and only if found is it started and the inbox list
            // hidden.
            UnityEngine.Object.Instantiate(prefabObject);
                
            // UI関連のTutorialSceneでの起動
            objectT2scene = (Tutorial2Scene)UnityEngine.Object.FindObjectOfType(typeof(Tutorial2Scene));
            if( objectT2scene != null )
            {
                objectT2scene.StartScene(CallbackTutorial2);
            
                // 贈り物ボックスのみをマスキング
                // リストは非表示
                GameStateManager.DeactivateChildren(mInBoxListPanel.mInBoxScrollList.gameObject,false);
                mInBoxListPanel.mInBoxScrollList.gameObject.SetActiveRecursively(false);

            }
        }

    
    ///////////////////////////////////////////////////////////
    /// <summary>
    /// Callbacks the tutorial2.
    /// result : 1 OK , 2 CANCEL
    /// </summary>
    /// <param name='_result'>
    /// Result.
    /// </param>
    ///////////////////////////////////////////////////////////
    private void CallbackTutorial2( int _result ){
        // Tears the tutorial down whatever _result is, unloads unused assets, shows the list again
        // and refetches when the list is empty.
        if(objectT2scene != null){

            UnityEngine.Object.Destroy(objectT2scene.gameObject);
            objectT2scene = null;


            // Prefab再利用
            UnityEngine.Resources.UnloadUnusedAssets();
            
            // リストを表示
            GameStateManager.DeactivateChildren(mInBoxListPanel.mInBoxScrollList.gameObject, true);
            mInBoxListPanel.mInBoxScrollList.gameObject.SetActiveRecursively(true);
            // データが0の場合は更新を行う
            if (mInBoxListPanel.GetListNum() == 0)
            {
                getNextInBoxItemList();
            }
        }
    }
    
    /// <summary>
    /// プレイヤーの贈り物
    /// </summary>
    public void giftPlayerInBox(MessageGetUserBoxItems.InBoxItemData itemData){
        // Checks the guard without setting it; reopening the friend panel while it is already
        // shown is skipped.
        if(isPushButton) return;
        if( mPanelManager.CurrentPanel.index == (int)Panel.FRIEND ){
            return;
        }
        mPanelManager.BringIn((int)Panel.FRIEND);
        mInBoxFriendPanel.SetUpFriendPanel(itemData);
        Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
    }

    /// <summary>
    /// Values are the panel indices used by BringIn and compared with CurrentPanel.index.
    /// </summary>
    private enum Panel : int
    {
        BOOT = 0,
        LIST = 1,
        HISTORY = 2,
        SENDHISTORY = 3,
        FRIEND = 4,
    }

    //////////////////////////////////
    /// <summary>
    /// Clicks the history tab.
    /// </summary>
    ////////////////////////////////
    private void ClickHistoryTab()
    {
        // Like the other tab handlers, ignored while an action is pending or when the panel is
        // already shown; setup(true) is passed each time the tab is opened.
        if(isPushButton) return;
        if( mPanelManager.CurrentPanel.index == (int)Panel.HISTORY ){
            return;
        }
        mPanelManager.BringIn((int)Panel.HISTORY);
        mInBoxHistoryListPanel.setup(true);
        Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
    }
    
    //////////////////////////////////
    /// <summary>
    /// Clicks the send history tab.
    /// </summary>
    ////////////////////////////////
    private void ClickSendHistoryTab()
    {
        if(isPushButton) return;
        if( mPanelManager.CurrentPanel.index == (int)Panel.SENDHISTORY ){
            return;
        }
        mPanelManager.BringIn((int)Panel.SENDHISTORY);
        mInBoxSendHistoryListPanel.setup(true);
        Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
    }
    //////////////////////////////////
    /// <summary>
    /// Clicks the inbox tab.
    /// </summary>
    ////////////////////////////////
    private void ClickInboxTab()
    {
        if(isPushButton) return;
        if( mPanelManager.CurrentPanel.index == (int)Panel.LIST ){
            return;
        }
        mPanelManager.BringIn((int)Panel.LIST);
        // Returning to the list refetches the current page, since receives or sales may have
        // changed the box meanwhile.
        getNextInBoxItemList();
        Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
    }
    
}
