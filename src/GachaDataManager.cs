using System.Collections.Generic;

/// <summary>
/// ガチャの候補者のマスター。
/// </summary>
public class GachaDataManager : DataBase.ManagerBase<GachaDataManager, GachaData>
{
	/// <summary>
	/// ガチャ groupId の候補者 (マスター順、isReverse なら逆順)。
	/// </summary>
	public static GachaData[] MakeList(int groupId, bool isReverse)
	{
		List<GachaData> list = Instance.datas.FindAll(d => d.gacha_group_id == groupId);
		if (isReverse) {
			list.Reverse();
		}
		return list.ToArray();
	}

	/// <summary>
	/// 11 人揃えの候補者: 上位のガチャ highGroupId の候補者に下位の lowGroupId の候補者を続けたもの。
	/// </summary>
	public static GachaData[] MakeList2(int highGroupId, int lowGroupId, bool isReverse)
	{
		var list = new List<GachaData>(MakeList(highGroupId, isReverse));
		list.AddRange(MakeList(lowGroupId, isReverse));
		return list.ToArray();
	}
}
