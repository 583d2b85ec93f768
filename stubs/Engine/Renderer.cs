// Stand-ins for UnityEngine.Renderer and Material (Unity cannot be had here): nothing is drawn; the
// material keeps the texture a script sets so that it can be read back.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material sharedMaterial = new Material((Shader)null);

		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}

	public class Material : Object
	{
		public Material(Shader shader) { }

		public Material(Material source) { mainTexture = source?.mainTexture; }

		public Texture mainTexture;

		public Color color = new Color(1, 1, 1, 1);
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
}
