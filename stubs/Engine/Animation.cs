// Stand-in for UnityEngine.Animation (Unity cannot be had here): nothing is skinned or drawn; the
// component keeps the clip it was told to play, so that what plays can be read back.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public WrapMode wrapMode;

		string playing;

		public bool Play(string animation, PlayMode mode)
		{
			playing = animation;
			return true;
		}

		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			playing = animation;
		}

		public bool IsPlaying(string animation)
		{
			return enabled && playing == animation;
		}
	}
}
