using UnityEngine;

/// <summary>
/// 国籍の行。
/// </summary>
public class NationalityData : DataBase.DataBasis
{
	public int id;
	public string name;

	/// <summary>
	/// 国旗のテクスチャ。
	/// </summary>
	public Texture LoadIcon()
	{
		return Resources.Load("Textures/Flag/flag_" + id) as Texture;
	}
}
