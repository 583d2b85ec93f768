// Stand-in for UnityEngine.WrapMode (Unity cannot be had here): what a clip does at its end.
namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Loop = 2
	}
}
