/// <summary>
/// カメラの設定。
/// </summary>
public static class CameraUtility
{
	/// <summary>
	/// 画面の縦横比にカメラを合わせる。画面が無いので合わせるものは無い。
	/// </summary>
	public static void setupCamera()
	{
	}
}
