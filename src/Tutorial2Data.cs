/// <summary>
/// チュートリアル2 (ミッションパネル) の進み具合。progress はパネルの登録状態、
/// clear_missions はクリアしたミッションの番号。
/// </summary>
[JsonSerializable]
public class Tutorial2Data
{
	public int progress;
	public int[] clear_missions = new int[0];

	/// <summary>
	/// A linear search, so a mission number listed twice still just gives true.
	/// </summary>
	public bool IsClear(int mission)
	{
		return System.Array.IndexOf(clear_missions, mission) >= 0;
	}

	public void CopyFrom(Tutorial2Data other)
	{
		progress = other.progress;
		// Cloning keeps later changes to the other data's array from reaching this copy.
		clear_missions = (int[])other.clear_missions.Clone();
	}
}
