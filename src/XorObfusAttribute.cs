/*
 * Tags fields, properties or classes with a key kind or type. The constructors keep neither value.
 */
using System;

/// <summary>
/// XOR で隠す値の印。ビルド時の処理が読み、実行時には何もしない。
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class)]
public class XorObfusAttribute : Attribute
{
	public XorObfusAttribute(XorKey key) { }

	public XorObfusAttribute(Type type) { }

	public XorObfusAttribute(XorKey key, Type type) { }
}
