/*
 * Keeps a BaseAnimation running back and forth. Each time isEnd reports that it disabled itself,
 * the opposite direction is started.
 */
using UnityEngine;

/////////////////////////////////////////////////////////
//
// 指定したアニメーションクラスを呼び出し折り返すクラス
//
/////////////////////////////////////////////////////////
public class AnimationPinPon : MonoBehaviour
{
    // アニメーション用クラス
    [SerializeField]
    private BaseAnimation animation_ = null;

    private bool revers_ = false;

    /// <summary>
    /// 更新
    /// </summary>
    private void Update ()
    {
        // アニメーション終了したら
        if (this.animation_.isEnd())
        {
            // The flag flips on each end, so reverse and play alternate, with reverse first.
            this.revers_ = !this.revers_;
            // 折り返す
            if (this.revers_)
            {
                this.animation_.reverse();
            }// 先に進める
            else
            {
                this.animation_.play();
            }
        }
	}
}
