/*
 * Drives one row of the gacha list. It holds one list entry, either a gacha group or an item
 * gacha, together with its row index. Whenever the row becomes active it loads that entry's icon
 * into a fresh unlit material, and it releases the texture when the row is deactivated. SetupText
 * fills the price and balance labels from the player's current data and branches on the runtime
 * type stored by setGachaListItemData, so setGachaListItemData must run first. Rows are reused, so
 * each of these resets its own state on every call.
 */
using UnityEngine;

public class GachaListItem : MonoBehaviour {
    /// <summary>
    /// Can be set in the Inspector. SetupText applies it on every call before any branch, then
    /// swaps in invalidRemainLabelColor when needed.
    /// </summary>
    public Color normalRemainLabelColor = new Color(0, 0.85f, 1);
    public Color invalidRemainLabelColor = new Color(1f, 0.11f, 0.11f);

    /// <summary>
    /// Row position that the list's click handler passes back to the scene for group gachas. Only
    /// setGachaListItemData sets it.
    /// </summary>
    public int              gachaListItemIndex;
    public GameObject       imagePanel;
    public Label            priceLabel;
    public Label            priceSubLabel;
    public Label            remainLabel;

    public DataBase.DataBasis data;
    /// <summary>
    /// Exact runtime type of data. The checks here and in the list's click handler compare it with
    /// ==, so a subclass of GachaGroupData or ItemGachaData would match neither branch.
    /// </summary>
    public System.Type       dataType;

    /// <summary>
    /// True while the current material holds this row's icon. OnEnable loads only when this is
    /// false and OnDisable releases only when it is true, so repeated enables or disables do no
    /// double work.
    /// </summary>
    private bool            isLoadedTexture = false;

    void Start()
    {
        Debug.LogWarning( "[GachaListItem]Start" );
    }

    public void setGachaListItemData( DataBase.DataBasis data, int gachaListItemIndex )
    {
        this.data = data;
        // Taken from the instance, so the type checks follow whatever the list passed in, not the
        // declared parameter type.
        this.dataType = data.GetType();

        this.gachaListItemIndex = gachaListItemIndex;

        // キャッシュ無効にする
        isLoadedTexture = false;

        // Unity raises OnEnable only on activation, so an already-active row that is reused for
        // new data calls it directly to swap its icon. An inactive row loads the icon when it is
        // next enabled.
        if (gameObject.activeSelf) OnEnable();
    }

    void OnEnable()
    {
        // The flag is set before loading, so a failed or null icon is not retried until OnDisable
        // or new data clears it again.
        if (isLoadedTexture == false && data != null)
        {
            // 無駄な処理を防ぐ
            isLoadedTexture = true;

            // The gacha asset bundle is loaded from local storage on each icon load and released
            // again below.
            AssetBundle tempBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.GACHA.GetLabel());

            //アセットの読み込み
            imagePanel.renderer.sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
            // A new Material is created for each load, so rows never share one. An entry of any
            // other type keeps a material with no texture.
            if (dataType == typeof(GachaGroupData))
            {
                imagePanel.renderer.sharedMaterial.mainTexture = ((GachaGroupData)data).LoadIcon(tempBundle);
            }
            else if (dataType == typeof(ItemGachaData))
            {
                imagePanel.renderer.sharedMaterial.mainTexture = ((ItemGachaData)data).LoadIcon(tempBundle);
            }


            // Unload(false) drops the bundle but keeps objects already loaded from it, so the icon
            // stays on the material. Unused assets are then released and a collection is run.
            if (tempBundle != null)
            {
                tempBundle.Unload(false);
                Destroy(tempBundle);
                tempBundle = null;
                Resources.UnloadUnusedAssets();
                MemoryUtility.SystemGC();
            }
        }
    }

    void OnDisable()
    {
        if (isLoadedTexture)
        {
            isLoadedTexture = false;

            // Null checks cover a row whose icon load produced no material or no texture. The
            // texture itself is freed with Resources.UnloadAsset, and clearing the flag lets the
            // next OnEnable reload it.
            if( imagePanel.renderer.sharedMaterial != null )
            {
                if (imagePanel.renderer.sharedMaterial.mainTexture != null)
                {
                    Resources.UnloadAsset(imagePanel.renderer.sharedMaterial.mainTexture);
                    imagePanel.renderer.sharedMaterial.mainTexture = null;
                }
                imagePanel.renderer.sharedMaterial = null;
            }
        }
    }
		
	/// <summary>
	/// 状況に合わせて表示メッセージを変更する.
	/// 
	/// </summary>
	public void SetupText(GachaScene gachaScene) 
	{
		Debug.LogWarning("[GachaListItem]SetupText");
		// The user data is read once per call. Money, game_point and greeting_point come from this
		// object, while ticket and item counts come from GameStateManager.HaveItemStack.
		UserData _userData = GameStateManager.UserData.Value;

        // The colour and the sub-price line are reset first because rows are reused; each branch
        // below turns the colour red only when the balance is zero or negative.
        this.remainLabel.textColor = this.normalRemainLabelColor;
        // Clearing this matters because only some branches set a second line. For example, a
        // special-price SILVER row shows none.
        this.priceSubLabel.Text = string.Empty;

        if (this.dataType == typeof(GachaGroupData))
        {
            GachaGroupData groupData = (GachaGroupData)this.data;

            // When both flags are true, isSpecialPrice wins in every category because it is tested
            // first.
            bool isSpecialPrice = gachaScene.isSpecialPrice(groupData);
            bool isSpecialCampaignPrice = gachaScene.isSpecialCampaignPrice(groupData);

            // FRIEND is paid with greeting_point; ELEVEN, PREMIUM and OLYMPIC with Money; SILVER with
            // game_point; BRONZE, GOLD and CAMPAIGN with items held.
            if (groupData.category_id == (int)GachaScene.Category.FRIEND)
            {
                // フレンドガチャ

                if (isSpecialPrice)
                {
                    // Free play shows no balance, and the colour stays normal whatever
                    // greeting_point holds.
                    this.priceLabel.Text = TextDataManager.Change("C_GACHA_LABEL_1TIME_FREE");
                    this.remainLabel.Text = TextDataManager.Change("C_GACHA_LABEL_PLAY_FREE_GACHA");
                }
                else
                {
                    this.priceLabel.Text = string.Format(TextDataManager.Change("C_GACHA_LABEL_UNIT_FRIEND_POINT"), groupData.price);
                    this.remainLabel.Text = string.Format(TextDataManager.Change("C_GACHA_LABEL_OWN_POINT"), _userData.greeting_point);

                    if (_userData.greeting_point <= 0)
                    {
                        this.remainLabel.textColor = this.invalidRemainLabelColor;
                    }
                }
            }
            else if (groupData.category_id == (int)GachaScene.Category.ELEVEN || groupData.category_id == (int)GachaScene.Category.PREMIUM || groupData.category_id == (int)GachaScene.Category.OLYMPIC)
            {
                // ポイントガチャ

                if (isSpecialPrice)
                {
                    // 初回10連
                    this.priceLabel.Text = string.Format(TextDataManager.Change("C_GACHA_LABEL_UNIT_1ST_BFB_POINT"), groupData.init_price);
                    // The main label shows the first-play price init_price and the sub label shows
                    // the regular price.
                    this.priceSubLabel.Text = string.Format(TextDataManager.Change("C_GACHA_LABEL_UNIT_2ND_BFB_POINT2"), groupData.price);
                }
                else if (isSpecialCampaignPrice)
                {
                    // 初回10連
                    this.priceLabel.Text = string.Format(TextDataManager.Change("C_GACHA_LABEL_UNIT_1ST_BFB_POINT_CAMPAIGN"), groupData.init_price_campaign);
                    this.priceSubLabel.Text = string.Format(TextDataManager.Change("C_GACHA_LABEL_UNIT_2ND_BFB_POINT_CAMPAIGN"), groupData.price_campaign);
                }
                else
                {
                    this.priceLabel.Text = string.Format(TextDataManager.Change("C_GACHA_LABEL_UNIT_BFB_POINT"), groupData.price);
                }

                // The same balance line is shown for all three price modes.
                this.remainLabel.Text = string.Format(TextDataManager.Change("C_GACHA_LABEL_OWN_POINT"), _userData.Money);

                if (_userData.Money <= 0)
                {
                    this.remainLabel.textColor = this.invalidRemainLabelColor;
                }
            }
            else if (groupData.category_id == (int)GachaScene.Category.SILVER)
            {
                // クラブコインガチャ

                if (isSpecialPrice)
                {
                    // 初回10連
                    this.priceLabel.Text = string.Format(TextDataManager.Change("C_GACHA_LABEL_UNIT_CLUB_MONEY_INIT"), groupData.init_price);
                }
                else if (isSpecialCampaignPrice)
                {
                    // 初回10連
                    this.priceLabel.Text = string.Format(TextDataManager.Change("C_GACHA_LABEL_UNIT_1ST_CLUB_MONEY_CAMPAIGN"), groupData.init_price_campaign);
                    this.priceSubLabel.Text = string.Format(TextDataManager.Change("C_GACHA_LABEL_UNIT_2ND_CLUB_MONEY_CAMPAIGN"), groupData.price_campaign);
                }
                else
                {
                    this.priceLabel.Text = string.Format(TextDataManager.Change("C_GACHA_LABEL_UNIT_CLUB_MONEY"), groupData.price);
                }

                this.remainLabel.Text = string.Format(TextDataManager.Change("C_GACHA_LABEL_OWN_CLUBMONEY"), _userData.game_point);

                if (_userData.game_point <= 0)
                {
                    this.remainLabel.textColor = this.invalidRemainLabelColor;
                }
            }
            else if (groupData.category_id == (int)GachaScene.Category.BRONZE || groupData.category_id == (int)GachaScene.Category.GOLD || groupData.category_id == (int)GachaScene.Category.CAMPAIGN)
            {
                // チケットガチャ

                int itemId = 0;

                // BRONZE and GOLD use fixed ticket ids from the constant table, while CAMPAIGN takes
                // its ticket id from the group's payment_item_id.
                if (groupData.category_id == (int)GachaScene.Category.BRONZE)
                {
                    itemId = GameConstantDataManager.Get("BRONZE_TICKET_ITEM_ID").intValue;        // ガチャチケット
                }
                else if (groupData.category_id == (int)GachaScene.Category.GOLD)
                {
                    itemId = GameConstantDataManager.Get("GOLD_TICKET_ITEM_ID").intValue;        // ガチャチケット
                }
                else
                {
                    // イベントチケット
                    itemId = groupData.payment_item_id;
                }

                // All three ticket categories use the same price text; only the item id counted
                // below differs.
                this.priceLabel.Text = string.Format(TextDataManager.Change("C_GACHA_LABEL_GACHA_TICKET"), TextDataManager.Change("C_GACHA_CATEGORY_TICKET"), groupData.price);
                int ownTicketCount = GameStateManager.HaveItemStack(itemId);
                this.remainLabel.Text = string.Format(TextDataManager.Change("C_GACHA_LABEL_OWN_TICKET"), ownTicketCount);

                // For GOLD, MY_GOLD tickets add to the shown total: 3 gold plus 2 MY_GOLD shows 5,
                // with the 2 given separately.
                if (groupData.category_id == (int)GachaScene.Category.GOLD)
                {
                    int myGoldTicketCount = GameStateManager.HaveItemStack(GameConstantDataManager.Get("MY_GOLD_TICKET_ITEM_ID").intValue);
                    if (myGoldTicketCount > 0)
                    {
                        ownTicketCount += myGoldTicketCount;
                        this.remainLabel.Text = string.Format(TextDataManager.Change("C_GACHA_LABEL_OWN_GOLD_TICKET"), ownTicketCount, myGoldTicketCount);
                    }
                }

                // For GOLD the check uses the combined count, so MY_GOLD tickets alone keep the
                // label in the normal colour.
                if (ownTicketCount <= 0)
                {
                    this.remainLabel.textColor = this.invalidRemainLabelColor;
                }
            }
        }
        else if (this.dataType == typeof(ItemGachaData))
        {
            // The price text key is built from payment_item_id. For example, id 12 reads
            // C_ITEM_GACHA_ITEM12_CATEGORY_LINE1, so each payment item needs its own text entry.
            ItemGachaData itemGachaData = (ItemGachaData)this.data;

            // LINE1
            this.priceLabel.Text = string.Format(TextDataManager.Change("C_ITEM_GACHA_ITEM" + itemGachaData.payment_item_id + "_CATEGORY_LINE1"),
                                                 itemGachaData.payment_item_count,
                                                 ItemDataManager.Get(itemGachaData.payment_item_id).name);

            // LINE2
            long ownCount = 0;
            string name = ItemDataManager.Get(itemGachaData.payment_item_id).name; // 個数の単位（ビレッジコインなど）を求める

            // Payment item ids 7 and 8 are read from the user's Money and game_point fields rather
            // than from the item stack.
            if (itemGachaData.payment_item_id == 7)
            {
                ownCount = _userData.Money;
            }
            else if (itemGachaData.payment_item_id == 8)
            {
                ownCount = _userData.game_point;
            }
            else
            {
                ownCount = GameStateManager.HaveItemStack(itemGachaData.payment_item_id);
            }

            this.remainLabel.Text = string.Format(TextDataManager.Change("C_ITEM_GACHA_CATEGORY_LINE2"), ownCount, name);

            if (ownCount <= 0)
            {
                this.remainLabel.textColor = this.invalidRemainLabelColor;
            }

            // LINE3（省略可能）
            if (itemGachaData.bonus_item_id != 0)
            {
                // Shown only when bonus_item_id is nonzero; otherwise the sub label keeps the
                // empty text set at the top.
                this.priceSubLabel.Text = string.Format(TextDataManager.Change("C_ITEM_GACHA_CATEGORY_LINE3"),
                                                        itemGachaData.bonus_item_count,
                                                        ItemDataManager.Get(itemGachaData.bonus_item_id).name);
            }
        }
	}
}
