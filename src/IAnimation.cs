/// <summary>
/// 再生と逆再生ができるアニメーション
/// </summary>
public interface IAnimation
{
	void play();
	void reverse();
	bool isEnd();
}
