using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// ガチャのマスター。
/// </summary>
public class GachaGroupDataManager : DataBase.ManagerBase<GachaGroupDataManager, GachaGroupData>
{
	/// <summary>
	/// 今引けるガチャ (マスター順)。
	/// </summary>
	public static GachaGroupData[] MakeList()
	{
		DateTime now = DateTime.Now;
		return Instance.datas.FindAll(d => IsInPeriod(d.start_at, d.end_at, now)).ToArray();
	}

	/// <summary>
	/// 今引けるガチャのうちカテゴリー category_id のもの。
	/// </summary>
	public static GachaGroupData[] MakeList(int category_id)
	{
		return Array.FindAll(MakeList(), d => d.category_id == category_id);
	}

	/// <summary>
	/// now が start_at から end_at の間か。空の端は限りなし。
	/// </summary>
	public static bool IsInPeriod(string start_at, string end_at, DateTime now)
	{
		return (string.IsNullOrEmpty(start_at) || DateTime.Parse(start_at, CultureInfo.InvariantCulture) <= now)
			&& (string.IsNullOrEmpty(end_at) || now <= DateTime.Parse(end_at, CultureInfo.InvariantCulture));
	}
}
