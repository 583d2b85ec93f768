/// <summary>
/// チェックボックスの状態。CHECK は未選択、DONE は選択済み、DISABLE は選べない。
/// </summary>
public enum ECheckBoxState
{
	CHECK,
	DONE,
	DISABLE,
}
