// Stand-in for EZ GUI's UIPanelManager (the UI library cannot be had here): of the UIPanels under it,
// BringIn shows the one with that index and hides the others.
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
	public UIPanel CurrentPanel { get; private set; }

	public void BringIn(int panelIndex)
	{
		foreach (UIPanel panel in gameObject.GetComponentsInChildren(typeof(UIPanel), true)) {
			panel.gameObject.SetActive(panel.index == panelIndex);
			if (panel.index == panelIndex) CurrentPanel = panel;
		}
	}
}
