// Stand-in for UnityEngine.Camera (Unity cannot be had here): nothing is rendered; the camera is the
// object that scripts move and turn.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
	}
}
