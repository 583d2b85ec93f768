/*
 * Attaches strings or integer arrays to enum members and reads them back by reflection. Each Get
 * finds the attribute on the member's field through LabelAttributeBase.GetAttribute and returns
 * its payload, or null when the attribute is absent. GetLabel wraps this for LabelAttribute, so
 * any enum value can call value.GetLabel().
 */
using System;
using System.Reflection;

/// <summary>
/// 列挙子に文字列ラベルを付ける属性の基底。Get で列挙子に付いた属性のラベルを読む。
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public abstract class LabelAttributeBase : Attribute
{
	public string Label { get; private set; }

	protected LabelAttributeBase(string label)
	{
		Label = label;
	}

	/// <summary>
	/// 属性が付いていなければ null を返す。
	/// </summary>
	public static string Get<T>(Enum value) where T : LabelAttributeBase
	{
		T attribute = GetAttribute<T>(value);
		return attribute == null ? null : attribute.Label;
	}

	public static T GetAttribute<T>(Enum value) where T : Attribute
	{
		// ToString gives a field name only for a single defined member. An undefined number gives
		// "5", and combined flags give "A, B"; neither matches a field, so field is null and the
		// result is null.
		FieldInfo field = value.GetType().GetField(value.ToString());
		return field == null ? null : (T)Attribute.GetCustomAttribute(field, typeof(T));
	}
}

/// <summary>
/// 列挙子に文字列の配列を付ける属性の基底。
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public abstract class LabelArrayAttributeBase : Attribute
{
	public string[] Labels { get; private set; }

	protected LabelArrayAttributeBase(string[] labels)
	{
		Labels = labels;
	}

	public static string[] Get<T>(Enum value) where T : LabelArrayAttributeBase
	{
		T attribute = LabelAttributeBase.GetAttribute<T>(value);
		return attribute == null ? null : attribute.Labels;
	}
}

/// <summary>
/// 列挙子に整数の配列を付ける属性の基底。
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public abstract class IntArrayAttributeBase : Attribute
{
	public int[] Values { get; private set; }

	protected IntArrayAttributeBase(int[] values)
	{
		Values = values;
	}

	public static int[] Get<T>(Enum value) where T : IntArrayAttributeBase
	{
		T attribute = LabelAttributeBase.GetAttribute<T>(value);
		return attribute == null ? null : attribute.Values;
	}
}

/// <summary>
/// 列挙子の表示名 (AnimationId ではクリップ名)。
/// </summary>
public class LabelAttribute : LabelAttributeBase
{
	public LabelAttribute(string label) : base(label) { }
}

public static class LabelAttributeExtensions
{
	public static string GetLabel(this Enum value)
	{
		return LabelAttributeBase.Get<LabelAttribute>(value);
	}
}
