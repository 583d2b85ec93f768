/*
 * The array lengths come from the MainPart and FacePart Kind counts, so each slot lines up with
 * its enum value.
 */
using PlayerAvatar;

/// <summary>
/// 選手本人の見た目。MainPart 順のモデル番号、FacePart 順の顔テクスチャ番号、肌の番号。
/// </summary>
[JsonSerializable]
public class PersonAvatarInfomation : DataBase.DataBasis
{
	public int[] main_parts = new int[(int)MainPart.Kind];
	public int[] face_parts = new int[(int)FacePart.Kind];
	public int skin;
}
