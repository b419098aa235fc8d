using UnityEngine;

public class FadeEffectCtrl : MonoBehaviour {

	private FadeEffect fade_effect_;
	public FadeEffect fade_effect { get { return fade_effect_;} }

	private FadeEffect failure_effect_;
	public FadeEffect failure_effect { get { return failure_effect_;} }

	private FadeEffect floor_effect_;
	public FadeEffect floor_effect { get { return floor_effect_;} }

	[SerializeField]
	private GameObject body_;

	[SerializeField]
	private GameObject fade_effect_prefab_;

	[SerializeField]
	private GameObject failure_effect_prefab_;

	[SerializeField]
	private GameObject floor_effect_prefab_;

	void Start()
	{
		GameObject obj1 = GameObject.Instantiate(fade_effect_prefab_) as GameObject;
		obj1.transform.parent = body_.transform;
		obj1.transform.localPosition = Vector3.one;
		obj1.transform.localScale = new Vector3(400,400,400);
		fade_effect_ = obj1.GetComponent<FadeEffect>();

		GameObject obj2 = GameObject.Instantiate(failure_effect_prefab_) as GameObject;
		obj2.transform.parent = body_.transform;
		obj2.transform.localPosition = Vector3.one;
		obj2.transform.localScale = new Vector3(400,400,400);
		failure_effect_ = obj2.GetComponent<FadeEffect>();

		GameObject obj3 = GameObject.Instantiate(floor_effect_prefab_) as GameObject;
		obj3.transform.parent = body_.transform;
		obj3.transform.localPosition = Vector3.one;
		obj3.transform.localScale = new Vector3(400,400,400);
		floor_effect_ = obj3.GetComponent<FadeEffect>();
	}

	public void fadeEffect()
	{
		fade_effect_.play();
	}

	public void failureEffect()
	{
		failure_effect_.play();
	}

	public void floorEffect()
	{
		floor_effect_.play();
	}
}
