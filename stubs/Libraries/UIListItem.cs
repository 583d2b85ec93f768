// Stand-in for EZ GUI's UIListItem (the UI library cannot be had here): the component that makes a
// GameObject a row of a UIScrollList.
using UnityEngine;

public class UIListItem : MonoBehaviour, IUIListObject
{
	public int Index { get; set; }
}
