/*
 * Fills a panel for selling one footballer and runs its rows as a radio group. setItemInfo writes
 * the sale price into row 0. For Pc footballers whose data names a sell item and a count, it
 * writes that item into every later row, and it hooks every checkbox back to CheckItemRadioButton.
 * With no extra item, row 0 is selected, the confirm button is shown and the other rows are
 * hidden; otherwise nothing is selected and confirm stays hidden until CheckItemRadioButton picks
 * a row. CheckBoxIndex reports the zero-based chosen row, or -1 for none.
 */
using UnityEngine;

public class PanelSelectSaleItem : MonoBehaviour
{
	public delegate void _CallBack(int in_index);
	
	public CheckBoxController[] m_checkBoxController;
	
	public Label[] m_itemInfo;
	
	public Renderer[] m_itemImage;
	
	public LabelButton m_confirmButton;
	
	public _CallBack m_callBack;
	
	private bool onlySaleInPrice = true;
	public bool OnlySaleInPrice {
		get { return onlySaleInPrice; }
	}
	
	private int m_checkBoxIndex = -1;
	public int CheckBoxIndex {
		get { return m_checkBoxIndex; }
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Every row is first reset to CHECK and shown, since a previous call may have hidden rows 1
	/// and up; dataPc is only looked up for Pc footballers, so other types get the price row alone.
	/// </summary>
	public void setItemInfo (OwnedFootballerType _footballer_type, int _footballerID, int _salePrice)
	{
		PcFootballerData dataPc = null;
		if (_footballer_type == OwnedFootballerType.Pc)
			dataPc = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get (_footballerID);
			
		int nextCheckIndex = 0;
		
		onlySaleInPrice = true;
		
		for (int i = 0; i < m_checkBoxController.Length; i++) {
			m_checkBoxController [i].setCallBack (new CheckBoxController._CallBack (CheckItemRadioButton));
			m_checkBoxController [i].ECheckState = ECheckBoxState.CHECK;
			m_checkBoxController [i].gameObject.SetActive (true);
			m_checkBoxController [i].transform.parent.gameObject.SetActive (true);
			if (i == 0) {
				m_itemInfo [i].Text = TextDataManager.Change ("C_STATUSBAR_LABEL_GAMEPOINT_TITLE") + "x" + _salePrice;
				ItemData itemData = ItemDataManager.GetItemFromCategoryID(ItemCategoryId.CLUB_MONEY, 0);
				m_itemImage[i].material.mainTexture = loadImageFromAssetBundle( itemData.image_id );
			} else {
				if (_footballer_type == OwnedFootballerType.Pc)
				{
					ItemData itemData = null;
					
					// A failed lookup is logged and leaves itemData null, so the row keeps
					// whatever text and image it already had and does not count as an extra item.
					if (dataPc.sell_item_id > 0)
					{
						try{
							itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(dataPc.sell_item_id);
						}catch(System.Exception exception){
							Debug.LogError("Setup sale footballer info fail, item not found: " + exception.Message);
						}
					}
					
					if (dataPc.sell_item_count > 0 && itemData != null) {
						onlySaleInPrice = false;
						m_itemInfo [i].Text = itemData.name + "x" + dataPc.sell_item_count;
						m_itemImage[i].material.mainTexture = loadImageFromAssetBundle( itemData.image_id );
					} 
				}
			}
		}

		if (onlySaleInPrice) {
			m_checkBoxIndex = nextCheckIndex;
			m_checkBoxController[0].ECheckState = ECheckBoxState.DONE;
			if (m_confirmButton != null && ! m_confirmButton.gameObject.activeSelf) {
				m_confirmButton.gameObject.SetActive (true);
			}
			for (int i = 1; i < m_checkBoxController.Length; i++) {
				m_itemInfo [i].Text = " ";
				m_checkBoxController[i].transform.parent.gameObject.SetActive(false);
			}
		} else {
			// Confirm stays hidden until the user picks a row; no row is chosen yet.
			m_checkBoxIndex = -1;
			if (m_confirmButton != null && m_confirmButton.gameObject.activeSelf) {
				m_confirmButton.gameObject.SetActive (false);
			}
		}
	}
	
	/// <summary>
	/// Loads a texture from the cached ITEM asset bundle and releases the cache entry right after;
	/// returns null, with an error log, if the bundle is missing or has no asset at that path.
	/// </summary>
	private Texture loadImageFromAssetBundle( string path ){
		AssetBundle bundle = ResourceLoaderCache.Instance.getCacheData( AssetBundleData.Type.ITEM.GetLabel() ).bundle;
		Texture tex = null;
		if( bundle != null ){
			tex = bundle.Load( path ) as Texture;
			ResourceLoaderCache.Instance.releaseCacheData( AssetBundleData.Type.ITEM.GetLabel() );
		}
		if( tex == null ){
			Debug.LogError( "InBoxListItem#loadImage not found path="+ path );
		}
		return tex;
	}
	
	public void CheckItemRadioButton (int in_index)
	{
		// in_index is one-based against the arrays: in_index 2 selects row 1, and a click on the
		// row already chosen returns at once.
		if (m_checkBoxIndex == in_index - 1) {
			return;
		}
		for (int i = 0; i < m_checkBoxController.Length; i++) {
			if (i == in_index - 1 && m_checkBoxController [i].ECheckState != ECheckBoxState.DISABLE) {
				m_checkBoxController [i].ECheckState = ECheckBoxState.DONE;
				
				// The previous row drops back to CHECK unless disabled; the range check lets the
				// -1 no-selection state pass untouched.
				if (m_checkBoxIndex >= 0 && m_checkBoxIndex < m_checkBoxController.Length && m_checkBoxController [m_checkBoxIndex].ECheckState != ECheckBoxState.DISABLE) {
					m_checkBoxController [m_checkBoxIndex].ECheckState = ECheckBoxState.CHECK;
				}
				m_checkBoxIndex = i;
				Debug.LogError(m_checkBoxIndex);
				if (m_confirmButton != null && ! m_confirmButton.gameObject.activeSelf) {
					m_confirmButton.gameObject.SetActive (true);
				}
			}
		}
	}
}
