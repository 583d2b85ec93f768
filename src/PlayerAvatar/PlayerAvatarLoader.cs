/*
 * Declares the avatar part and player type enums; part members carry name format strings, and each
 * enum ends with a Kind member whose value equals the count of members above it.
 */
namespace PlayerAvatar {
  public enum MainPart {
    [Idnt("body")]
    [NameFormat("body{0:d2}")]
    Body,
    /// <summary>
    /// For an integer 7, head{0:d3} pads to head007, while Body's two-digit format gives body07.
    /// </summary>
    [Idnt("head")]
    [NameFormat("head{0:d3}")]
    Head,
    [Idnt("hair")]
    [NameFormat("hair{0:d3}")]
    Hair,

    /// <summary>
    /// Kind is 3 here.
    /// </summary>
    Kind
  }

  public enum FacePart {
    [NameFormat("FaceBase/face_base_{0:d3}")]
    Base,
    [NameFormat("FaceWrinkle/face_wrinkle_{0:d3}")]
    Wrinkle,
    [NameFormat("FaceEye/face_eye_{0:d3}")]
    Eye,
    [NameFormat("FaceEyebrow/face_eyebrow_{0:d3}")]
    Eyebrow,
    [NameFormat("FaceMouth/face_mouth_{0:d3}")]
    Mouth,
    [NameFormat("FaceBeard/face_beard_{0:d3}")]
    Beard,

    /// <summary>
    /// Kind is 6 here.
    /// </summary>
    Kind
  }

  /// <summary>
  /// アバターの出力タイプ
  /// </summary>
  public enum PlayerType {
    /// <summary>
    /// フィールドプレイヤー
    /// </summary>
    FieldPlayer,

    /// <summary>
    /// ゴールキーパー
    /// </summary>
    GoalKeeper,

    /// <summary>
    /// タイプ数
    /// </summary>
    Kind
  }
}
