// Stand-in for EZ GUI's panel (the UI library cannot be had here): a screen a UIPanelManager brings
// in by its index.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int index;
}
