/*
 * Creates one instance each of three effect prefabs under body_ at Start and forwards fadeEffect,
 * failureEffect and floorEffect to the play method of the matching FadeEffect. The three effects
 * run independently, each with its own flags readable through the properties.
 */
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
		// Each clone is placed at local position (1,1,1) with scale 400 under body_; a prefab
		// without a FadeEffect component leaves its field null.
		GameObject fade_effect_obj = GameObject.Instantiate(fade_effect_prefab_) as GameObject;
		fade_effect_obj.transform.parent = body_.transform;
		fade_effect_obj.transform.localPosition = Vector3.one;
		fade_effect_obj.transform.localScale = new Vector3(400,400,400);
		fade_effect_ = fade_effect_obj.GetComponent<FadeEffect>();

		GameObject failure_effect_obj = GameObject.Instantiate(failure_effect_prefab_) as GameObject;
		failure_effect_obj.transform.parent = body_.transform;
		failure_effect_obj.transform.localPosition = Vector3.one;
		failure_effect_obj.transform.localScale = new Vector3(400,400,400);
		failure_effect_ = failure_effect_obj.GetComponent<FadeEffect>();

		GameObject floor_effect_obj = GameObject.Instantiate(floor_effect_prefab_) as GameObject;
		floor_effect_obj.transform.parent = body_.transform;
		floor_effect_obj.transform.localPosition = Vector3.one;
		floor_effect_obj.transform.localScale = new Vector3(400,400,400);
		floor_effect_ = floor_effect_obj.GetComponent<FadeEffect>();
	}

	/// <summary>
	/// Calling any of these before Start has run finds a null field and throws.
	/// </summary>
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
