/// <summary>
/// JsonHelper で辞書と相互に変換するクラスの印。
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class)]
public class JsonSerializableAttribute : System.Attribute
{
}
