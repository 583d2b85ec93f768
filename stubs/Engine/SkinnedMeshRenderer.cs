// Stand-in for UnityEngine.SkinnedMeshRenderer (Unity cannot be had here): nothing is drawn; it holds
// one material a slot, as the mesh's sub-meshes would.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Material[] materials = new Material[0];
	}
}
