// Stand-ins for UnityEngine.Renderer, Material and Shader (Unity cannot be had here): nothing is drawn; the
// material keeps the texture a script sets so that it can be read back.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material sharedMaterial = new Material((Shader)null);
		int materialOwnerId;

		/// <summary>As in Unity, this renderer's own copy of the shared material, made on first use (a copied renderer makes its own).</summary>
		public Material material
		{
			get {
				if (materialOwnerId != GetInstanceID()) {
					sharedMaterial = new Material(sharedMaterial);
					materialOwnerId = GetInstanceID();
				}
				return sharedMaterial;
			}
		}
	}

	public class Material : Object
	{
		public Material(Shader shader) { }

		public Material(Material source) { mainTexture = source?.mainTexture; color = source?.color ?? color; }

		public Texture mainTexture;

		public Color color = new Color(1, 1, 1, 1);
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
}
