/// <summary>
/// 開始値と終了値を持つアニメーション
/// </summary>
public interface IRangedAnimation
{
	float start { get; set; }
	float end { get; set; }
}
