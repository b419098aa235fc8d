/// <summary>
/// 軸を指定するアニメーション
/// </summary>
public interface IAxisAnimation
{
	Axises axis { get; set; }
}
