/// <summary>
/// カメラの設定。
/// </summary>
public static class CameraUtility
{
	/// <summary>
	/// 画面の縦横比にカメラを合わせる。
	/// </summary>
	public static void setupCamera()
	{
	}
}
