/// <summary>
/// Skill categories numbered in declaration order, from NULL at 0 through PenaltyKick at 26, with
/// no count entry.
/// </summary>
public enum SkillCategory
{
	NULL,
	Intercept,
	Overlap,
	KillerPass,
	ControlShot,
	SuperClear,
	SuperSaving,
	SuperHeader,
	Dribbling,
	PinpointCross,
	Fantasista,
	Chasing,
	SpinlessShot,
	OneOnOne,
	StopPK,
	MayaHead,
	MayaClear,
	Regista,
	DirectShot,
	CutInDribble,
	DefenseCovering,
	PunchingSave,
	TechnicalKick,
	PostPlay,
	CutInShot,
	Sprint,
	PenaltyKick
}
