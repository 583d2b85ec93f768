/// <summary>
/// ユニフォームの組の行: フィールドプレイヤー用とキーパー用。
/// </summary>
public class UniformSetData : DataBase.DataBasis
{
	public int id;
	/// <summary>
	/// The two uniforms of one set: field players and keeper.
	/// </summary>
	public UniformAvatarInfomation field_uniform;
	public UniformAvatarInfomation keeper_uniform;
}
