/*
 * Attributes holding per-PlayerType arrays of name formats and material indices on enum members,
 * read back by indexing with the PlayerType's integer value.
 */
using System;

namespace PlayerAvatar
{
	public class PlayerNameFormatAttribute : LabelArrayAttributeBase
	{
		public PlayerNameFormatAttribute(params string[] values) : base(values){}
	}
	
	public class PlayerMaterialIndexAttribute : IntArrayAttributeBase
	{
		public PlayerMaterialIndexAttribute(params int[] values) : base(values){}
	}
	
	public static class PlayerAttributeExtensions
	{
		public static string GetNameFormat(this Enum value, PlayerType playerType )
		{
			string[] labels = LabelArrayAttributeBase.Get<PlayerNameFormatAttribute>( value );
			// The array needs an entry for every PlayerType in enum order; a shorter one throws
			// for the later types.
			return labels[(int)playerType];
		}
		
		public static int GetMaterialIndex(this Enum value, PlayerType playerType )
		{
			int[] indice = IntArrayAttributeBase.Get<PlayerMaterialIndexAttribute>( value );
			return indice[(int)playerType];
		}
	}
}
