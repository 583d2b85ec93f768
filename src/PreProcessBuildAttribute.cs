using System;

/// <summary>
/// ビルド前処理の対象の印。実行時には何もしない。
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class PreProcessBuildAttribute : Attribute
{
}
