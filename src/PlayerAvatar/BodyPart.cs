/*
 * Lists avatar body parts, each tagged with a pair of name format strings and a pair of material
 * indices; Kind, at 7, counts the parts.
 */
using PlayerAvatar;

namespace PlayerAvatar
{
	public enum BodyPart
	{
		[PlayerNameFormat("skin_{0:d2}", "skin_{0:d2}"), PlayerMaterialIndex(0, 2)]
		Skin,
		[PlayerMaterialIndex(4, 0), PlayerNameFormat("field_shirt_{0:d2}_{1:d2}", "keeper_shirt_{0:d2}_{1:d2}")]
		Shirt,
		[PlayerNameFormat("pants_{0:d2}_{1:d2}", "pants_{0:d2}_{1:d2}"), PlayerMaterialIndex(3, 4)]
		Pants,
		[PlayerMaterialIndex(2, 3), PlayerNameFormat("socks_{0:d2}_{1:d2}", "socks_{0:d2}_{1:d2}")]
		Socks,
		[PlayerMaterialIndex(1, 1), PlayerNameFormat("shoes_{0:d2}_{1:d2}", "shoes_{0:d2}_{1:d2}")]
		Shoes,
		/// <summary>
		/// The first slot holds index -1 and the fixed name dummy, while the second slot formats
		/// keeper_glove names.
		/// </summary>
		[PlayerMaterialIndex(-1, 5), PlayerNameFormat("dummy", "keeper_glove_{0:d2}_{1:d2}")]
		Gloves,
		/// <summary>
		/// The format puts argument 2 before argument 0, so 5 in slot 0 and 7 in slot 2 give
		/// number_07_05.
		/// </summary>
		[PlayerNameFormat("number_{2:d2}_{0:d2}", "number_{2:d2}_{0:d2}"), PlayerMaterialIndex(5, 6)]
		Number,
		Kind
	}
}
