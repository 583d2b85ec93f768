// Stand-in for EZ GUI's UIScrollList (the UI library cannot be had here): the rows (GameObjects holding
// an IUIListObject) under the list's object, a scroll position from 0 to 1, and a row tap that calls
// methodToInvokeOnSelect on scriptWithMethodToInvoke. Nothing is drawn, so nothing is laid out.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public List<IUIListObject> items = new List<IUIListObject>();
	public bool touchScroll = true;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvokeOnSelect = "";
	float scrollPosition;

	public int Count { get { return items.Count; } }

	public IUIListObject LastClickedControl { get; private set; }

	public float ScrollPosition
	{
		get { return scrollPosition; }
		set { scrollPosition = Mathf.Clamp(value, 0f, 1f); }
	}

	public IUIListObject GetItem(int index) { return items[index]; }

	/// <summary>Adds the object as the last row; it must hold an IUIListObject.</summary>
	public IUIListObject AddItem(GameObject itemObject)
	{
		IUIListObject item = itemObject.GetComponent<IUIListObject>();
		itemObject.transform.parent = transform;
		item.Index = items.Count;
		items.Add(item);
		return item;
	}

	/// <summary>doEasing would slide the rows below into place; nothing is drawn here.</summary>
	public void RemoveItem(int index, bool destroy, bool doEasing)
	{
		IUIListObject item = items[index];
		items.RemoveAt(index);
		for (int i = index; i < items.Count; i++) items[i].Index = i;
		if (destroy) Destroy(item.gameObject);
		else item.gameObject.transform.parent = null;
	}

	public void ClearList(bool destroy)
	{
		while (items.Count > 0) RemoveItem(items.Count - 1, destroy, false);
		ScrollPosition = 0f;
	}

	/// <summary>The player's tap on a row.</summary>
	public void SelectItem(IUIListObject item)
	{
		LastClickedControl = item;
		if (scriptWithMethodToInvoke) scriptWithMethodToInvoke.CallByName(methodToInvokeOnSelect);
	}
}
