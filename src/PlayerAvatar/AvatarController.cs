/*
 * Builds an avatar out of child objects and plays motions on it. Generate first destroys any
 * earlier parts and fills in missing info. It then makes one child per MainPart, named from the
 * person's model number. The body gets a material array built from uniform and skin textures, and
 * the head gets one material per FacePart. Motions go into a static cache shared by every
 * instance. They are played by label on each Animation component in this object and its children,
 * and DestroyMotion empties the cache.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PlayerAvatar
{
	/// <summary>
	/// Infomation の人物とユニフォームからアバターを組み立て、モーションを再生する。
	/// MainPart ごとにモデル (Character/Models/) を子に作り、胴体に BodyPart のテクスチャを
	/// マテリアル番号の位置へ、頭に FacePart のテクスチャを貼る (Character/Textures/)。
	/// </summary>
	public class AvatarController : MonoBehaviour
	{
		/// <summary>
		/// 読み込んだモーション。全アバターで共有し、DestroyMotion で破棄する。
		/// </summary>
		private static Dictionary<string, Object> sMotions = new Dictionary<string, Object>();
		
		private AvatarInfomation mInfomation;
		private GameObject[] mParts;
		/// <summary>
		/// This flag is remembered so that parts made by a later Generate start in the last
		/// SetVisible state.
		/// </summary>
		private bool mVisible = true;
		
		public AvatarInfomation Infomation
		{
			get {
				if( mInfomation == null ){
					mInfomation = new AvatarInfomation();
				}
				return mInfomation;
			}
		}
		
		public void Generate()
		{
			CleanAvatar();
			Infomation.Correct();
			PersonAvatarInfomation person = Infomation.person;
			UniformAvatarInfomation uniform = Infomation.uniform;
			
			mParts = new GameObject[(int)MainPart.Kind];
			for( int i = 0; i < (int)MainPart.Kind; i++ ){
				MainPart part = (MainPart)i;
				GameObject model = new GameObject( string.Format( part.GetNameFormat(), person.main_parts[i] ) );
				model.transform.parent = this.transform;
				model.transform.localPosition = Vector3.zero;
				model.AddComponent<SkinnedMeshRenderer>();
				model.SetActive( mVisible );
				mParts[i] = model;
			}
			
			// 胴体: マテリアル番号 -1 の部位 (フィールドプレイヤーの手袋) は貼らない。
			List<Material> body = new List<Material>();
			for( int i = 0; i < (int)BodyPart.Kind; i++ ){
				BodyPart part = (BodyPart)i;
				int index = part.GetMaterialIndex( uniform.type );
				if( index < 0 ){
					continue;
				}
				// Pads the list with blank materials up to this index, so parts can arrive in any
				// index order and gaps stay as blank materials.
				while( body.Count <= index ){
					body.Add( new Material( (Shader)null ) );
				}
				string name;
				if( part == BodyPart.Skin ){
					name = string.Format( part.GetNameFormat( uniform.type ), person.skin );
				}
				else if( part == BodyPart.Number ){
					// 背番号 {2} は FieldPlayer.UpdateUniformNumber が並び順で貼り直す。
					name = string.Format( part.GetNameFormat( uniform.type ), uniform.number_id, 0, 0 );
				}
				else{
					// Other parts are formatted with this part's uniform id and colour, both read
					// at the BodyPart's enum position.
					name = string.Format( part.GetNameFormat( uniform.type ), uniform.ids[i], uniform.colors[i] );
				}
				body[index].mainTexture = Resources.Load( "Character/Textures/" + part + "/" + name ) as Texture;
			}
			// Only the Body and Head renderers are given materials here. The other parts keep
			// whatever AddComponent gave them.
			mParts[(int)MainPart.Body].GetComponent<SkinnedMeshRenderer>().materials = body.ToArray();
			
			Material[] face = new Material[(int)FacePart.Kind];
			for( int i = 0; i < (int)FacePart.Kind; i++ ){
				face[i] = new Material( (Shader)null );
				face[i].mainTexture = Resources.Load( "Character/Textures/" + string.Format( ((FacePart)i).GetNameFormat(), person.face_parts[i] ) ) as Texture;
			}
			mParts[(int)MainPart.Head].GetComponent<SkinnedMeshRenderer>().materials = face;
			
			// Added once, so that the root has an Animation for GetAnimations to return.
			if( GetComponent<Animation>() == null ){
				gameObject.AddComponent<Animation>();
			}
		}
		
		public void PlayAnimation( AnimationId _id, PlayMode _mode )
		{
			foreach( Animation anim in GetAnimations() ){
				anim.Play( LoadMotion( _id ), _mode );
			}
		}
		
		public void CrossFadeAnimation( AnimationId _id, float _fadeLength, PlayMode _mode )
		{
			foreach( Animation anim in GetAnimations() ){
				anim.CrossFade( LoadMotion( _id ), _fadeLength, _mode );
			}
		}
		
		public Animation[] GetAnimations()
		{
			return GetComponentsInChildren<Animation>();
		}
		
		public void SetVisible( bool _visible )
		{
			mVisible = _visible;
			// Before the first Generate, only the flag is stored.
			if( mParts != null ){
				foreach( GameObject part in mParts ){
					part.SetActive( _visible );
				}
			}
		}
		
		/// <summary>
		/// 組み立てたモデルを破棄する。
		/// </summary>
		public void CleanAvatar()
		{
			if( mParts != null ){
				foreach( GameObject part in mParts ){
					Object.Destroy( part );
				}
				// Cleared so that SetVisible and a second CleanAvatar skip the destroyed parts.
				mParts = null;
			}
		}
		
		/// <summary>
		/// 読み込んだモーションをすべて破棄する。
		/// </summary>
		public static void DestroyMotion()
		{
			sMotions.Clear();
			// Clearing the dictionary first drops the cache's references, so the unload can free
			// the clips.
			Resources.UnloadUnusedAssets();
		}
		
		/// <summary>
		/// クリップ名 (AnimationId のラベル) のモーションを読み込んでおき、その名前を返す。
		/// </summary>
		private static string LoadMotion( AnimationId _id )
		{
			string label = _id.GetLabel();
			// Each label is loaded at most once until DestroyMotion. A failed load is stored as
			// null and is not retried.
			if( !sMotions.ContainsKey( label ) ){
				sMotions[label] = Resources.Load( "Character/Motions/" + label );
			}
			return label;
		}
	}
}
