/*
 * Shows one fetched page of box gifts and keeps track of paging. After the scene fetches a page,
 * SetupItemList recomputes max_page from the box total and rebuilds the rows. Prev and next only
 * move now_page and ask the scene to fetch, and they are ignored while isPushButton is set.
 * reSetup removes a handled gift locally and reports whether the page has emptied.
 */
using System.Collections.Generic;
using Network;
using UnityEngine;

/// <summary>
/// 贈り物リストのパネル。1 ページ分の贈り物を行にし、ページ送りで InBoxScene に次の取得を頼む。
/// now_page は表示中のページ (1 から)、max_page はページ数。
/// </summary>
public class InBoxListPanel : MonoBehaviour
{
	public UIScrollList mInBoxScrollList;
	public GameObject mListItemPrefab;
	public Label mPageLabel;

	public int now_page = 1;
	public int max_page = 1;

	private InBoxScene mInBoxScene;
	/// <summary>
	/// Page size. It divides in SetupItemList, so it must be above 0.
	/// </summary>
	private int mItemCountPerRequest;
	private Dictionary<int, MessageGetUserBoxItems.InBoxItemData> mInBoxItemList;

	public void initialize(InBoxScene inBoxScene, int itemCountPerRequest)
	{
		mInBoxScene = inBoxScene;
		mItemCountPerRequest = itemCountPerRequest;
	}

	/// <summary>
	/// 最初の表示。_isKeepPage でなければ 1 ページ目から。
	/// </summary>
	public void setup(Dictionary<int, MessageGetUserBoxItems.InBoxItemData> inBoxItemList, bool _isKeepPage)
	{
		mInBoxItemList = inBoxItemList;
		if (!_isKeepPage) {
			now_page = 1;
		}
	}

	/// <summary>
	/// 取得したページを行にする。userBoxCount (ボックス全体の件数) からページ数を出す。
	/// </summary>
	public void SetupItemList(Dictionary<int, MessageGetUserBoxItems.InBoxItemData> inBoxItemList, int userBoxCount)
	{
		mInBoxItemList = inBoxItemList;
		// 取得したのは max(1, now_page) ページ目
		now_page = Mathf.Max(1, now_page);
		// Ceiling division. For example, 25 gifts at 10 per page gives (25+9)/10 = 3 pages, and 0
		// gifts still gives 1 page.
		max_page = Mathf.Max(1, (userBoxCount + mItemCountPerRequest - 1) / mItemCountPerRequest);
		setupRows();
	}

	/// <summary>
	/// 受け取った (売った・贈った) 贈り物の行を除く。このページが空になったら true: 呼び出し側が
	/// ページを戻してサーバーに取り直す。null (まとめて受け取った) なら常に取り直す。
	/// </summary>
	public bool reSetup(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		if (itemData == null) {
			return true;
		}
		// A gift that is not on this page changes nothing and returns false.
		if (!mInBoxItemList.Remove(itemData.id)) {
			return false;
		}
		setupRows();
		return mInBoxItemList.Count == 0;
	}

	public int GetListNum()
	{
		// Counts the rows in the scroll list, not the entries in mInBoxItemList.
		return mInBoxScrollList.Count;
	}

	private void setupRows()
	{
		mInBoxScrollList.ClearList(true);
		// Rows follow the dictionary's enumeration order.
		foreach (MessageGetUserBoxItems.InBoxItemData itemData in mInBoxItemList.Values) {
			GameObject go = Instantiate(mListItemPrefab) as GameObject;
			mInBoxScrollList.AddItem(go);
			go.GetComponent<InBoxListItem>().setup(mInBoxScene, itemData);
		}
		// Shows the page position, for example "2/3".
		mPageLabel.Text = now_page + "/" + max_page;
	}

	private void OnClickPrev()
	{
		if (mInBoxScene.isPushButton || now_page <= 1) {
			return;
		}
		// now_page is moved before getNextInBoxItemList is called.
		now_page--;
		mInBoxScene.getNextInBoxItemList();
	}

	private void OnClickNext()
	{
		if (mInBoxScene.isPushButton || now_page >= max_page) {
			return;
		}
		now_page++;
		mInBoxScene.getNextInBoxItemList();
	}
}
