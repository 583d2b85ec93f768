/*
 * Maps each avatar animation to a text label through its Label attribute. Values run from 0 in
 * declaration order and fall into groups by their F_, G_ and C_ prefixes, with Kind last as the
 * count.
 */
using PlayerAvatar;

namespace PlayerAvatar
{
	public enum AnimationId
	{
		/// <summary>
		/// F_ entries take the values 0 to 34. Right and Left pairs sit next to each other, so
		/// F_TrapARight is 8 and F_TrapALeft is 9.
		/// </summary>
		[Label("stand")]
		F_Stand,
		[Label("walk")]
		F_Walk,
		[Label("halfspeed")]
		F_Halfspeed,
		[Label("fullspeed")]
		F_Fullspeed,
		[Label("slidingRight")]
		F_SlidingRight,
		[Label("slidingLeft")]
		F_SlidingLeft,
		[Label("jumpA")]
		F_JumpA,
		[Label("jumpB")]
		F_JumpB,
		[Label("trapARight")]
		F_TrapARight,
		[Label("trapALeft")]
		F_TrapALeft,
		[Label("trapBRight")]
		F_TrapBRight,
		[Label("trapBLeft")]
		F_TrapBLeft,
		[Label("directshotRight")]
		F_DirectshotRight,
		[Label("directshotLeft")]
		F_DirectshotLeft,
		[Label("VolleyshotRight")]
		F_VolleyshotRight,
		[Label("VolleyshotLeft")]
		F_VolleyshotLeft,
		[Label("heading")]
		F_Heading,
		[Label("divinghead")]
		F_Divinghead,
		[Label("dribbleA")]
		F_DribbleA,
		[Label("dribbleB")]
		F_DribbleB,
		[Label("dribbleshotRight")]
		F_DribbleshotRight,
		[Label("dribbleshotLeft")]
		F_DribbleshotLeft,
		[Label("turnRight")]
		F_TurnRight,
		[Label("turnLeft")]
		F_TurnLeft,
		[Label("pathRight")]
		F_PathRight,
		[Label("pathLeft")]
		F_PathLeft,
		[Label("crossshotRight")]
		F_CrossshotRight,
		[Label("crossshotLeft")]
		F_CrossshotLeft,
		[Label("trip")]
		F_Trip,
		[Label("playsetRight")]
		F_PlaysetRight,
		[Label("playsetLeft")]
		F_PlaysetLeft,
		[Label("standB")]
		F_StandB,
		[Label("joy")]
		F_Joy,
		[Label("decline")]
		F_Decline,
		[Label("applause")]
		F_Applause,
		/// <summary>
		/// G_ entries run from 35 to 50. Most of their labels end in GK, but those of G_Walk,
		/// G_Ready and G_Jumpout do not.
		/// </summary>
		[Label("jumpRightGK")]
		G_JumpRight,
		[Label("jumpLeftGK")]
		G_JumpLeft,
		[Label("highjumpRightGK")]
		G_HighjumpRight,
		[Label("highjumpLeftGK")]
		G_HighjumpLeft,
		[Label("verticaljumpGK")]
		G_Verticaljump,
		[Label("catchFrontGK")]
		G_CatchFront,
		[Label("catchRightGK")]
		G_CatchRight,
		[Label("catchLeftGK")]
		G_CatchLeft,
		[Label("pratfallGK")]
		G_Pratfall,
		[Label("frustratedGK")]
		G_Frustrated,
		[Label("applauseGK")]
		G_Applause,
		/// <summary>
		/// The label walk is shared with F_Walk and C_Walk, so a label alone does not pick out a
		/// single entry.
		/// </summary>
		[Label("walk")]
		G_Walk,
		[Label("ready")]
		G_Ready,
		[Label("lieGK")]
		G_Lie,
		[Label("jumpout")]
		G_Jumpout,
		[Label("standupGK")]
		G_Standup,
		/// <summary>
		/// C_ entries run from 51 to 59.
		/// </summary>
		[Label("walk")]
		C_Walk,
		[Label("select")]
		C_Select,
		[Label("trophy_A")]
		C_TrophyA,
		[Label("trophy_B")]
		C_TrophyB,
		[Label("trophy_hurrayA")]
		C_TrophyHurrayA,
		[Label("trophy_hurrayB")]
		C_TrophyHurrayB,
		[Label("trophy_jumpA")]
		C_TrophyJumpA,
		[Label("trophy_jumpB")]
		C_TrophyJumpB,
		[Label("trophy_onehand")]
		C_TrophyOnehand,
		/// <summary>
		/// Kind carries no label and equals 60, the number of entries before it.
		/// </summary>
		Kind
	}
}
