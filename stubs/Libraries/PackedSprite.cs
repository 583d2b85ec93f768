// Stand-in for EZ GUI's PackedSprite (the UI library cannot be had here): a sprite of a given width;
// nothing is drawn.
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
	public float width;
}
