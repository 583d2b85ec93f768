/*
 * Holds the person and uniform that AvatarController.Generate builds from. Either one can be set
 * through the SetInfomation overloads. Correct replaces whichever is still null with a
 * default-constructed one, so Generate can read both without null checks.
 */
namespace PlayerAvatar
{
	/// <summary>
	/// AvatarController.Generate が組み立てる見た目: 人物とユニフォーム。
	/// </summary>
	public class AvatarInfomation
	{
		public PersonAvatarInfomation person;
		public UniformAvatarInfomation uniform;
		public int footballer_id;
		
		public void SetInfomation( PersonAvatarInfomation _person )
		{
			person = _person;
		}
		
		public void SetInfomation( UniformAvatarInfomation _uniform )
		{
			uniform = _uniform;
		}
		
		/// <summary>
		/// 足りない情報を既定の見た目で補う。
		/// </summary>
		public void Correct()
		{
			if( person == null ){
				person = new PersonAvatarInfomation();
			}
			if( uniform == null ){
				uniform = new UniformAvatarInfomation();
			}
		}
	}
}
