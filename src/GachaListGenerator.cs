using UnityEngine;
using System.Collections;

/// <summary>
/// ガチャリストの生成
/// </summary>

public class GachaListGenerator : ListGenerator
{
	#region const value

	private const int	DISPLAY_GACHA_COUNT	    = 4;	// リストに表示するガチャの数
	private const float SCROLL_LIST_OFFSET      =	0.001f; // 上下になぜか隙間ができるので正規化する
	
	#endregion
	
	public GachaScene   gachaScene;
	private DataBase.DataBasis[] data;
    public GameObject   leftArrow;
    public GameObject   rightArrow;
	
	
	public GachaListGenerator() 
        : base(false)
    {
	}

	public virtual void Awake()
	{
	    base.Awake();
		
		// Registered in Awake so that every reload raised by the scene rebuilds the list from
		// fresh data.
		gachaScene.reloadGachaListHandler += Setup;      // イベント登録
        // Only leftArrow is checked, yet rightArrow is also animated here, so the two are expected
        // to be assigned together.
        if (leftArrow != null)
        {
            // A pingpong loop of MoveAdd makes each arrow bob 5 units outward and back every 0.25
            // seconds.
            Hashtable args = iTween.Hash(
                "x", -5f,
                "easeType", "easeInOutExpo",
                "loopType", "pingpong",
                "time", 0.25f);
            iTween.MoveAdd( leftArrow, args );

            args = iTween.Hash(
                "x", 5f,
                "easeType", "easeInOutExpo",
                "loopType", "pingpong",
                "time", 0.25f);
            iTween.MoveAdd( rightArrow, args );
        }
	}
	
	public void Setup()
	{
		Debug.LogWarning("[GachaListGenerator] Setup");

		System.Collections.Generic.List<DataBase.DataBasis> tmpData = new System.Collections.Generic.List<DataBase.DataBasis>();

		// Gacha groups are added first and item draws after, but the sort below decides the final
		// order.
		GachaGroupData[]	groups		    = this.gachaScene.GetCurrentGachaGroupDatas();
        ItemGachaData[]     itemGrachaList  = ItemGachaDataManager.GetItemGachaDataList(System.DateTime.Now);

		foreach ( GachaGroupData group in groups )
		{
			tmpData.Add(group);
		}
        foreach (ItemGachaData itemGatcha in itemGrachaList)
        {
            tmpData.Add(itemGatcha);
        }

        // position_idでindexを付け直す
        tmpData.Sort(delegate(DataBase.DataBasis p1, DataBase.DataBasis p2)
        {
            // Any entry that is neither of the two known types sorts with index 0 and so moves to
            // the front.
            int p1Index = 0;
            int p2Index = 0;

            if (p1.GetType() == typeof(GachaGroupData))
            {
                p1Index = ((GachaGroupData)p1).position_id;
            }
            else if (p1.GetType() == typeof(ItemGachaData))
            {
                p1Index = ((ItemGachaData)p1).position_id;
            }

            if (p2.GetType() == typeof(GachaGroupData))
            {
                p2Index = ((GachaGroupData)p2).position_id;
            }
            else if (p2.GetType() == typeof(ItemGachaData))
            {
                p2Index = ((ItemGachaData)p2).position_id;
            }

            return p1Index.CompareTo(p2Index);
        });

        // Update and GetListCount read this array, so they fail until Setup has run at least once.
        data = tmpData.ToArray();
		
		// Clears the old rows, and their update subscriptions, before SetupList calls back into
		// GetListCount and SetListItem for the new data.
		foreach (GachaListItem oldItem in this.list.gameObject.GetComponentsInChildren<GachaListItem>(true))
		{
			gachaScene.updateGachaListItemHandler -= oldItem.SetupText;
		}
		this.list.ClearList(true);
		this.SetupList();
	}
	
	void Update() 
	{
	    // スクロールポジションに応じて矢印のアニメーションを停止する
	    if (this.leftArrow.activeSelf ^ this.list.ScrollPosition > 0)
	    {
	        this.leftArrow.SetActive(!this.leftArrow.activeSelf);	            
	    }
	        
	    // When four or fewer draws exist everything fits on screen, so the right arrow stays
	    // hidden whatever the scroll position reads.
	    if (this.data.Length <= DISPLAY_GACHA_COUNT)
	    {
	        if (this.rightArrow.activeSelf)
	        {
	            this.rightArrow.SetActive(false);
	        }
	    }
	    else if (this.rightArrow.activeSelf ^ this.list.ScrollPosition < 1)
	    {
	        this.rightArrow.SetActive(!this.rightArrow.activeSelf);	            
	    }
	}
		
	protected override int GetListCount() 
	{
		return this.data.Length;
	}	
	
	protected override void SetListItem(ref IUIListObject item) 
	{
		Debug.LogWarning("[GachaListGenerator] SetListItem(" + item.Index + "): " + item);
		
		if (this.data != null)
		{
			// Includes inactive children, so rows that are currently hidden still get their data.
			GachaListItem[] childGachaListItems = item.gameObject.GetComponentsInChildren<GachaListItem>(true);
			if (childGachaListItems.Length > 0)
			{
                string goName = string.Empty;
                if( this.data[item.Index].GetType() == typeof(GachaGroupData))
                {
                    goName = "GachListItem" + ((GachaGroupData)this.data[item.Index]).id;

                    // The tutorial gacha's row is the one the tutorial points at, so its object name
                    // is passed to the scene.
                    if( ((GachaGroupData)this.data[item.Index]).id == GachaScene.TUTO_GACHA_GROUP_ID )
                    {
                        gachaScene.setButtonNameForTutorial( goName );						
                    }
                }
                else if (this.data[item.Index].GetType() == typeof(ItemGachaData))
                {
                    goName = "ItemGachListItem" + ((ItemGachaData)this.data[item.Index]).id;
                }

				// The object name stays empty for a data type other than the two handled above.
				item.gameObject.name = goName;


				GachaListItem gachaListItem = childGachaListItems[0];

                gachaListItem.setGachaListItemData( this.data[item.Index], item.Index );
                gachaListItem.SetupText(gachaScene);
				// One subscription per row; Setup removes it before the row is cleared.
				gachaScene.updateGachaListItemHandler += 
					gachaListItem.SetupText;
			} 
		}
	}
	
	public override void OnListSelect()
	{
		var selectedControl = this.list.LastClickedControl;

		if (selectedControl != null)
		{
            // 互換性を考えてComponentを決め打ちで指定
            GachaListItem item = selectedControl.gameObject.GetComponent<GachaListItem>();

            if (item != null)
            {
                if (item.dataType == typeof(GachaGroupData))
                {
                    gachaScene.onClick_Category((GachaGroupData)item.data, item.gachaListItemIndex);
                }
                else if (item.dataType == typeof(ItemGachaData))
                {
                    this.gachaScene.onClick_ItemGatcha((ItemGachaData)item.data);
                }
            }
		}
	}

    /// <summary>
    /// ガチャリスト左矢印クリックハンドラ
    /// </summary>
    public void OnClickGachaLeftArrow()
    {
		// stepCount is the number of scroll steps; with 10 rows and 4 visible that is 6, so one step is
		// 1/6 of the scroll range.
		float stepCount = this.list.items.Count - DISPLAY_GACHA_COUNT;
        // Steps back to the previous whole row: at 0.5 with stepCount 6, floor((0.5 - 0.002) * 6) / 6 =
        // 2/6. The 0.002 nudge makes an exact row boundary move a full row instead of staying put.
        this.list.ScrollPosition = Mathf.Floor((this.list.ScrollPosition - 0.002f) * stepCount) / stepCount - SCROLL_LIST_OFFSET;
    }

    /// <summary>
    /// ガチャリスト右矢印クリックハンドラ
    /// </summary>
    public void OnClickGachaRightArrow()
    {
		float stepCount = this.list.items.Count - DISPLAY_GACHA_COUNT;
        // Mirror of the left arrow: at 2/6 with stepCount 6, ceil((0.333 + 0.002) * 6) / 6 = 3/6, plus
        // the small offset.
        this.list.ScrollPosition = Mathf.Ceil((this.list.ScrollPosition + 0.002f) * stepCount) / stepCount + SCROLL_LIST_OFFSET;
    }
}
