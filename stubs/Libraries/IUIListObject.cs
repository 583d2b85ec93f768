// Stand-in for EZ GUI's IUIListObject (the UI library cannot be had here): a row of a UIScrollList.
using UnityEngine;

public interface IUIListObject
{
	/// <summary>The row's place in its list, kept up to date by the list.</summary>
	int Index { get; set; }

	GameObject gameObject { get; }
}
