// Stand-in for UnityEngine.PlayMode (Unity cannot be had here): how Animation.Play treats the other clips.
namespace UnityEngine
{
	public enum PlayMode
	{
		StopSameLayer = 0
	}
}
