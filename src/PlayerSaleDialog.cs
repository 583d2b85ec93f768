/*
 * A sale dialog for one footballer. InitSelectSalesPanel sets the message and passes the
 * footballer kind, id and price to PanelSelectSaleItem. It maps PC_FOOTBALLER to Pc and any other
 * item type to Barcode. Confirm reports the panel's CheckBoxIndex as the return type, and close
 * calls the plain callback. A click with no callback set does nothing.
 */
using Network;
using UnityEngine;

/// <summary>
/// 贈り物の選手を売るダイアログ (プレハブ)。クラブマネーか選手の売却アイテムかを選んで決定する。
/// 決定で選んだ受け取り方 (0 クラブマネー、1 アイテム) を、閉じるボタンで閉じる通知を返す。
/// 閉じる (Destroy) のは呼び出し側。
/// </summary>
public class PlayerSaleDialog : MonoBehaviour
{
	public delegate void SaleConfirmCallBack(int saleReturnType);
	public delegate void CallBack();

	public Label mMessageLabel;
	public PanelSelectSaleItem mPanelSelectSaleItem;

	private SaleConfirmCallBack mSaleConfirmCallBack;
	private CallBack mCallBack;

	public void InitSelectSalesPanel(string message, int salePrice, MessageSellItem.ItemType targetType, int targetId)
	{
		mMessageLabel.Text = message;
		OwnedFootballerType footballerType = targetType == MessageSellItem.ItemType.PC_FOOTBALLER ? OwnedFootballerType.Pc : OwnedFootballerType.Barcode;
		mPanelSelectSaleItem.setItemInfo(footballerType, targetId, salePrice);
	}

	public void SetSaleConfirmCallBack(SaleConfirmCallBack callBack)
	{
		mSaleConfirmCallBack = callBack;
	}

	public void SetCallBack(CallBack callBack)
	{
		mCallBack = callBack;
	}

	private void OnClickConfirm()
	{
		if (mSaleConfirmCallBack != null) {
			mSaleConfirmCallBack(mPanelSelectSaleItem.CheckBoxIndex);
		}
	}

	private void OnClickClose()
	{
		if (mCallBack != null) {
			mCallBack();
		}
	}
}
