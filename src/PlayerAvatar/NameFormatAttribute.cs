/*
 * Attribute holding one name-format string on an enum member; GetNameFormat reads it back through
 * LabelAttributeBase.Get.
 */
using System;

namespace PlayerAvatar
{
	public class NameFormatAttribute : LabelAttributeBase
	{
		public NameFormatAttribute( string str )
			: base( str )
		{
		}
	}
	
	public static class NameFormatAttributeExtensions
	{
		public static string GetNameFormat( this Enum value )
		{
			return LabelAttributeBase.Get<NameFormatAttribute>( value );
		}
	}
}
