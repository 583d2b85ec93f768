using System.Collections;
using UnityEngine;

/// <summary>
/// スクロールリストの行を作る基底。行数 (GetListCount) だけ listItemPrefab を複製して list に足し、
/// 行ごとに SetListItem で中身を入れる。行が選ばれると OnListSelect が呼ばれる。
/// </summary>
public class ListGenerator : MonoBehaviour
{
	public UIScrollList list;
	public GameObject listItemPrefab;

	/// <summary>
	/// 派生クラスはどれも false を渡し、データを受けてから SetupList を呼ぶ。
	/// </summary>
	public ListGenerator(bool _isSetupOnStart)
	{
	}

	protected void Awake()
	{
		list.scriptWithMethodToInvoke = this;
		list.methodToInvokeOnSelect = "OnListSelect";
	}

	/// <summary>
	/// 全行をその場で作る。
	/// </summary>
	public void SetupList()
	{
		int count = GetListCount();
		for (int i = 0; i < count; i++) {
			AddListItem();
		}
	}

	/// <summary>
	/// 1 フレームに 1 行ずつ作る。作り終えたら通信中表示 (AddNetworkAccess) を戻す。
	/// </summary>
	public IEnumerator IEnumSetupList()
	{
		int count = GetListCount();
		for (int i = 0; i < count; i++) {
			AddListItem();
			yield return null;
		}
		DialogManager.Instance.SubNetworkAccess();
	}

	private void AddListItem()
	{
		GameObject go = Instantiate(listItemPrefab) as GameObject;
		IUIListObject item = list.AddItem(go);
		SetListItem(ref item);
	}

	protected virtual int GetListCount()
	{
		return 0;
	}

	protected virtual void SetListItem(ref IUIListObject item)
	{
	}

	public virtual void OnListSelect()
	{
	}
}
