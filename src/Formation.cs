/// <summary>
/// フォーメーション。ピッチの枠 0-9 ごとのポジションボーナス ID (種別 + 段階 * 100) と、
/// フィニッシュパターンで選手を選ぶ役割 (Team.roleIndex) を持つ。
/// 枠は最終ラインから並ぶ (0,1 がセンターバック、4 バックなら 2 が左・3 が右のサイドバック)。
/// </summary>
public class Formation
{
	/// <summary>
	/// フィニッシュパターン。名前は FinishPattern のメソッド名、値は FinishPatternID。
	/// </summary>
	public enum FinishPattern
	{
		/// <summary>
		/// Each left and right variant of a pattern sits on adjacent values, with the left one
		/// first (0 and 1, 13 and 14, 29 and 30).
		/// </summary>
		LtoC_Cross = 0,
		RtoC_Cross = 1,
		LtoC_EarlyCross = 2,
		RtoC_EarlyCross = 3,
		LtoL_ShortPass = 4,
		RtoR_ShortPass = 5,
		CtoC_Counter = 6,
		CtoC_Through = 7,
		CtoL_OneTwo = 8,
		CtoR_OneTwo = 9,
		CtoC_Dribble = 10,
		CtoC_Middle = 11,
		CtoC_PostPlay = 12,
		CtoL_PostPlay = 13,
		CtoR_PostPlay = 14,
		CtoL_TwoTopCounter = 15,
		CtoR_TwoTopCounter = 16,
		LtoC_TikiTaka = 17,
		RtoC_TikiTaka = 18,
		L_CornerKick = 19,
		R_CornerKick = 20,
		LtoC_CutInShot = 21,
		RtoC_CutInShot = 22,
		LtoL_SideBackAttack = 23,
		RtoR_SideBackAttack = 24,
		L_FreeKick = 25,
		PenaltyKick = 26,
		LtoC_Cross_backpass = 27,
		RtoC_Cross_backpass = 28,
		LtoC_CutInDribble = 29,
		RtoC_CutInDribble = 30,
		ShortRange_FreeKick = 31,
	}

	// ボーナス種別: 0 CB, 1 SB, 2 DMF, 3 CMF, 4 SH, 5 サイドアタッカー, 6 トップ下, 7 WG, 8 CF, 9 セカンドトップ, 10 ワントップ
	// (11 シャドーストライカー, 12 プレースキッカーは役割で選ばれる)
	static readonly int[][] positionBonusIds = {
		null,
		new int[] { 0, 0, 1, 1, 3, 3, 4, 4, 8, 8 },		// 1: 4-4-2
		new int[] { 0, 0, 1, 1, 2, 3, 3, 5, 5, 10 },	// 2: 4-3-3
		new int[] { 0, 0, 0, 2, 2, 4, 4, 6, 8, 8 },		// 3: 3-4-1-2
	};

	/// <summary>
	/// One shared empty array fills the unused role slots in each row, so a lookup there gives
	/// length 0 instead of null.
	/// </summary>
	static readonly int[] none = new int[0];

	// 役割: 0/1 左右のサイドアタック, 2 起点の中盤, 3 シューター, 4/5 左右の FW, 6 ポストプレー, 7 アーリークロスの受け手,
	// 8 ティキタカのパサー, 9 守備的な中盤, 10/11 左右の守備 (サイドバックとサイドの中盤), 12 中央の守備, 13 最終ライン, 20 全員
	static readonly int[][][] roles = {
		null,
		new int[][] { new[] { 6 }, new[] { 7 }, new[] { 4, 5 }, new[] { 8, 9 }, new[] { 8 }, new[] { 9 }, new[] { 8, 9 }, new[] { 8, 9 }, new[] { 4, 5 },
			new[] { 4, 5 }, new[] { 2, 6 }, new[] { 3, 7 }, new[] { 0, 1 }, new[] { 0, 1, 2, 3 }, none, none, none, none, none, none, new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 } },
		new int[][] { new[] { 7 }, new[] { 8 }, new[] { 4, 5, 6 }, new[] { 9 }, new[] { 7 }, new[] { 8 }, new[] { 9 }, new[] { 9 }, new[] { 5, 6 },
			new[] { 4 }, new[] { 2, 7 }, new[] { 3, 8 }, new[] { 0, 1 }, new[] { 0, 1, 2, 3 }, none, none, none, none, none, none, new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 } },
		new int[][] { new[] { 5 }, new[] { 6 }, new[] { 3, 4, 7 }, new[] { 8, 9 }, new[] { 8 }, new[] { 9 }, new[] { 8, 9 }, new[] { 8, 9 }, new[] { 7 },
			new[] { 3, 4 }, new[] { 0, 5 }, new[] { 2, 6 }, new[] { 1 }, new[] { 0, 1, 2 }, none, none, none, none, none, none, new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 } },
	};

	/// <summary>
	/// 枠のポジションの区分。ピッチ外は None。
	/// </summary>
	public static Player.category GetPositionType(int formationId, int slot)
	{
		// Slots outside 0 to 9 return None before the table is read, because each formation row
		// has exactly ten entries.
		if (slot < 0 || slot > 9) {
			return Player.category.None;
		}
		// The modulo strips the stage and keeps the bonus type, so an id of 308 gives type 8, a
		// CF, and the slot counts as FW.
		int type = GetPositionBonusId(formationId, slot) % 100;
		if (type <= 1) {
			return Player.category.DF;
		}
		// Types 2 to 6 and the place kicker type 12 are midfield. Types 7 to 11 fall through to
		// FW, for example type 10 in 4-3-3 slot 9.
		if (type <= 6 || type == 12) {
			return Player.category.MF;
		}
		return Player.category.FW;
	}

	/// <summary>
	/// Nothing is checked here, so formationId must be 1 to 3 and slot 0 to 9. Row 0 is null and
	/// would throw.
	/// </summary>
	public static int GetPositionBonusId(int formationId, int slot)
	{
		return positionBonusIds[formationId][slot];
	}

	/// <summary>
	/// 最終ラインの人数
	/// </summary>
	public static int GetLastLineNum(int formationId)
	{
		// The count is the length of the slot list for the last-line role, so a row listing 0, 1,
		// 2 and 3 gives 4 defenders.
		return roles[formationId][(int)Team.Roles.LastLine].Length;
	}

	/// <summary>
	/// 役割ごとの枠。
	/// </summary>
	public static int[][] GetRoleIndex(int formationId)
	{
		// This returns the static table itself, so a caller that writes into it changes the roles
		// for every later lookup.
		return roles[formationId];
	}
}
