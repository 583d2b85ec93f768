using PlayerAvatar;

/// <summary>
/// ユニフォームの見た目。BodyPart の名前書式に {0} 型番 (ids)、{1} 色 (colors, ColorType) を BodyPart 順に渡す。
/// 背番号は {0} に number_id (書体) を渡す。Skin は人物側 (PersonAvatarInfomation.skin) が持つ。
/// </summary>
[JsonSerializable]
public class UniformAvatarInfomation : DataBase.DataBasis
{
	/// <summary>
	/// フィールドプレイヤー用かキーパー用か。名前書式とマテリアル番号の選択に使う。
	/// </summary>
	public PlayerType type;
	public int[] ids = new int[(int)BodyPart.Kind];
	public int[] colors = new int[(int)BodyPart.Kind];
	public int number_id;
}
