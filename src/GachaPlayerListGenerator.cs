/*
 * Feeds an array of player gacha history records into the base ListGenerator, which asks
 * GetListCount for the row count and SetListItem to fill each row through a GachaPlayerListPanel.
 * SetList swaps the records and callback before SetupList rebuilds the list. Rows get
 * CallbackGenerator, which forwards to whichever callback is current when it fires.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Linq;
using DataBase;
using LoadStatus;

public class GachaPlayerListGenerator : ListGenerator
{
	// Delegate
	public delegate void Callback(int _index, GatyaHistoryData _data, int _result);
	private Callback callback;

	private List<GatyaHistoryData> dataList  = new List<GatyaHistoryData>();

	public GachaPlayerListGenerator():base(false)
	{

	}

	public void SetList(GatyaHistoryData[] _list, Callback _callback)
	{
		this.dataList.Clear();
		this.dataList.AddRange(_list);
		this.callback = _callback;
		this.SetupList();
	}

	protected override int  GetListCount()
	{
		if (null != this.dataList)
		{
			return this.dataList.Count;
		}
		return 0;
	}

	protected override void	SetListItem( ref IUIListObject item )
	{
		if (null != this.dataList)
		{
			UIListItem listItem = (UIListItem)item;
			GachaPlayerListPanel info = listItem.gameObject.GetComponent(typeof(GachaPlayerListPanel)) as GachaPlayerListPanel;
			if (null != info)
			{
				// The row's Index selects the record, so the data list and UI list must stay the
				// same length.
				info.SetData(item.Index, this.dataList[item.Index], CallbackGenerator);
			}
		}
	}

	private void CallbackGenerator(int _index, GatyaHistoryData _data, int _result)
	{
		if (null != this.callback)
		{
			this.callback(_index, _data, _result);
		}
	}

	public void RemoveItem(GatyaHistoryData _data)
	{
		// scrollToPrev is false only when removing the last record; with 4 records, index 3 gives
		// false.
		bool scrollToPrev = ((this.dataList.IndexOf(_data)) != this.dataList.Count-1);
		int index = this.dataList.IndexOf(_data);
		this.list.RemoveItem(index, true, scrollToPrev);
		this.dataList.Remove(_data);
	}

	/// <summary>
	/// Returns false without touching the UI when there is nothing to clear.
	/// </summary>
	public bool ClearALL()
	{
		if (this.dataList.Count > 0)
		{
			this.dataList.Clear();
			if (null != this.list)
			{
				this.list.ClearList(true);
			}
			return true;
		}
		return false;
	}
}
