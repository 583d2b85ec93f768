/// <summary>
/// 選手マスターの行に共通の項目: 名前、ポジション、国籍、活躍年、レア度、アバターの人物情報。
/// </summary>
public class CommonFootballerData : DataBase.DataBasis
{
	/// <summary>
	/// Must stay named id, because ManagerBase.Setup finds the row key by this field name.
	/// </summary>
	public int id;
	public string name;
	public FootballerPositionType position_id;
	public int nationality_id;
	/// <summary>
	/// 表示用の活躍年 (例: "1998-2006")。
	/// </summary>
	public string playing_year;
	public int rarity_id;
	public PersonAvatarInfomation person;
	
	public NationalityData nationalityData
	{
		// Looked up on each read, not stored on the row.
		get { return NationalityDataManager.Get( nationality_id ); }
	}
}
