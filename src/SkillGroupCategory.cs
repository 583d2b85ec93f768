/// <summary>
/// NULL through ExclusiveShoot take 0 to 3, and PS_ entries start at 100.
/// </summary>
public enum SkillGroupCategory
{
	NULL,
	Dribble,
	PunchingBeat,
	ExclusiveShoot,
	PS_SideHalf = 100,
	PS_PlaceKicker,
	PS_SideAttacker,
	PS_PlayMaker,
	PS_CenterForward,
	PS_Striker
}
