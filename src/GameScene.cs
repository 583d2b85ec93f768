/// <summary>
/// 画面 (シーン)。名前がそのままシーン名。
/// </summary>
public enum GameScene
{
	Friends,
	Barcode,
	Shop,
	ItemGacha,
	Gachapon,
	PlayerList,
}
