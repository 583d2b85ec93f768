/*
 * Supplies an array of match results to the base list generator, which calls these count and fill
 * overrides to populate match panels.
 */
using UnityEngine;

public class NightCupMatchListGenerator : ListGenerator {

	private NightCupResultInfo[] dataList = new NightCupResultInfo[0];

	public NightCupMatchListGenerator() : base(false) {
	}

	public void SetupList(NightCupResultInfo[] _list) {
		dataList = _list;
		SetupList();
	}

	protected override int GetListCount() {
		// A null array yields an empty list rather than an exception.
		if (dataList != null) {
			return dataList.Length;
		}
		return 0;
	}

	protected override void SetListItem(ref IUIListObject item) {
		if (dataList != null) {
			var uiListItem = (UIListItem)item;
			var panel = uiListItem.gameObject.GetComponent<NightCupMatchPanel>();
			if (panel != null) {
				panel.SetData(dataList[item.Index]);
			}
		}
	}

}
