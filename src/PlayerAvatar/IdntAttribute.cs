/*
 * Attribute holding one string on an enum member; GetIdnt reads it back for any enum value through
 * LabelAttributeBase.Get.
 */
using System;

namespace PlayerAvatar
{
	public class IdntAttribute : LabelAttributeBase
	{
		public IdntAttribute( string str )
			: base( str )
		{
		}
	}
	
	
	public static class IdntAttributeExtensions
	{
		public static string GetIdnt( this Enum value )
		{
			return LabelAttributeBase.Get<IdntAttribute>( value );
		}
	}
}
