/*
 * Feeds a ListGenerator with owned footballers. SetList copies a slice of the given array, stores
 * the item callback and starts the base list setup; setupListCallback runs once that setup
 * finishes. Each list item's PlayerListPanel receives its footballer and reports back through
 * CallbackGenerator to the stored callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PlayerListGenerator : ListGenerator
{
	public delegate void Callback( int _index, OwnedFootballerData _data, int _result );
	public delegate void SetupListCallback();
	
	private Callback callback;
	public SetupListCallback setupListCallback;
	
	private List<OwnedFootballerData> dataList = new List<OwnedFootballerData>();
	
	public PlayerListGenerator()
		: base( false )
	{
	}
	
	public void SetList( OwnedFootballerData[] _list, Callback _callback, int startIndex, int length )
	{
		// Copies length entries starting at startIndex, so startIndex 20 and length 10 take
		// entries 20 to 29; Array.Copy throws if that range runs past the array.
		OwnedFootballerData[] tmp = new OwnedFootballerData[length];
		
		Array.Copy( _list, startIndex, tmp, 0, length );
		
		dataList.Clear();
		dataList.AddRange( tmp );
		
		callback = _callback;
		
		DialogManager.Instance.AddNetworkAccess();
		StartCoroutine( IEnumSetupList() );
	}
	
	public IEnumerator IEnumSetupList()
	{
		yield return StartCoroutine( base.IEnumSetupList() );
		
		if( setupListCallback != null )
		{
			setupListCallback();
		}
	}
	
	/// <summary>
	/// Replaces the data only; this method does not touch the list items already built.
	/// </summary>
	public void Reload( OwnedFootballerData[] _list )
	{
		dataList.Clear();
		dataList.AddRange( _list );
	}
	
	protected override int GetListCount()
	{
		if( dataList != null )
		{
			return dataList.Count;
		}
		return 0;
	}

	protected override void SetListItem( ref IUIListObject item )
	{
		if( dataList != null )
		{
			UIListItem uiItem = (UIListItem)item;
			PlayerListPanel playerPanel = uiItem.gameObject.GetComponent( typeof( PlayerListPanel ) ) as PlayerListPanel;
			if( playerPanel != null )
			{
				playerPanel.SetData( item.Index, dataList[ item.Index ], CallbackGenerator, false );
			}
		}
	}
	
	private void CallbackGenerator( int _index, OwnedFootballerData _data, int _result )
	{
		if( callback != null )
		{
			callback( _index, _data, _result );
		}
	}
	
	public void RemoveItem( OwnedFootballerData _data )
	{
		// isUpdate is false only when the removed footballer is the last entry; the index is taken
		// before dataList.Remove shifts the rest.
		bool isUpdate = ! (dataList.IndexOf(_data) == dataList.Count-1);
		int indexToRM = dataList.IndexOf( _data );
		
		list.RemoveItem( indexToRM, true, isUpdate );
		
		dataList.Remove( _data );
	}
	
	/// <summary>
	/// Returns true only when there was data to clear.
	/// </summary>
	public bool ClearALL()
	{
		if( dataList.Count > 0 )
		{
			dataList.Clear();
			if (list != null) {
				list.ClearList( true );
			}
			return true;
		}
		return false;
	}
}
