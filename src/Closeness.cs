/*
 * Shows a closeness value and the required experience as labels, plus a fill gauge. Start fills
 * the gauge from now/max, so 500/1000 gives 0.5. GaugeUp tweens from now to now+val, and each step
 * goes through GetRatio, which caps the value at max, so 900 plus 300 is drawn as 1.0.
 */
using UnityEngine;
using System.Collections;

public class Closeness : MonoBehaviour {

	[SerializeField] UILabel      closeness_index_;				// 親密度指数
	[SerializeField] UISprite     closeness_gauge_;				// 親密度ゲージ
	[SerializeField] VolumAnimation  gauge_animation_;
	[SerializeField] UILabel      closeness_need_exp_;		// 親密度必要経験値

  float max = 1000.0f;
  float now =  500.0f;

	void Start () {
    SetGaugeInit();
	}

	// 親密度指数をセット
	public void SetNowClosenessIndex(int index)
	{
		closeness_index_.text = index.ToString();
	}

	// 親密度必要経験値をセット
	public void SetNeedClosenessIndex(int index)
	{
		closeness_need_exp_.text = index.ToString();
	}
	
	public void SetGaugeInit()
	{
		float ratio = 0.0f;
		
		ratio = now / max;
		
		closeness_gauge_.fillAmount = ratio;
	}

  private IEnumerator GaugeUp(float val)
  {
    gauge_animation_.param_start_ = now;
    gauge_animation_.param_end_ = now + val;
    gauge_animation_.OnTween = SetGauge;
    gauge_animation_.play();

    while (!gauge_animation_.isEnd())
    {
      yield return null;
    }
  }

  private void SetGauge(float val)
  {
    closeness_gauge_.fillAmount = GetRatio(val);
  }

  private float GetRatio(float var)
  {
    if (var > max)
    {
      var = max;
    }

    return var / max;
  }
}
