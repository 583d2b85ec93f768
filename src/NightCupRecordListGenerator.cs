/*
 * Holds ranking entries and a schedule id for the base list generator; each list item's record
 * panel receives its index, its array entry and the shared id.
 */
using UnityEngine;

public class NightCupRecordListGenerator : ListGenerator {

	private NightCupRankingInfo[] dataList = new NightCupRankingInfo[0];
	private int schedule_id;

	public NightCupRecordListGenerator() : base(false) {
	}

	public void SetupList(NightCupRankingInfo[] _list, int _schedule_id) {
		dataList = _list;
		schedule_id = _schedule_id;
		SetupList();
	}

	protected override int GetListCount() {
		if (dataList != null) {
			return dataList.Length;
		}
		return 0;
	}

	protected override void SetListItem(ref IUIListObject item) {
		// Items without a record panel are left unfilled, and a null array fills nothing.
		if (dataList != null) {
			var uiListItem = (UIListItem)item;
			var panel = uiListItem.gameObject.GetComponent<NightCupRecordPanel>();
			if (panel != null) {
				panel.SetData(item.Index, dataList[item.Index], schedule_id);
			}
		}
	}
}
