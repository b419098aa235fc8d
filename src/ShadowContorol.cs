/*
 * Drives a shadow that follows a target. Start destroys the object when no target was given, and
 * otherwise tints the shadow renderer's material. LateUpdate, when fixed height is on, places the
 * shadow under the target at y 0.003 with zero rotation.
 */
using UnityEngine;

public class ShadowContorol : MonoBehaviour
{
	public bool fixed_height_ = false;
	[SerializeField]
	Transform shadow_trs_;

	Color set_color = new Color32(62,62,113,186);
	private const string material_property = "_TintColor";

	Transform target_;
	Material shadow_material;
	Transform tf_;
	Vector3 to_ = Vector3.zero;

	public Transform Target
	{
		set
		{
			target_ = value;
		}
	}
	public bool fixed_height {set {fixed_height_ = value;}}

	public Color shadow_color {
	    get { return set_color; }
		set{
			set_color = value;
			// Before Start the material is still null, so the stored colour is only applied when
			// Start runs.
			if(shadow_material!=null)
			{
				shadow_material.SetColor(material_property,set_color);
			}
		}
	}
	public float shadow_alpha {
	    get { return set_color.a; }
		set{
			set_color.a = value;
			if(shadow_material!=null)
			{
				shadow_material.SetColor(material_property,set_color);
			}
		}
	}

	public Vector3 shadow_scale {
	    get { return shadow_trs_.localScale; }
		set{
			shadow_trs_.localScale = value;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		if(target_==null)
		{
			Destroy(gameObject);
		}
		// Renderer.material returns an instance owned by this renderer, which is why OnDestroy
		// destroys it.
		shadow_material = shadow_trs_.gameObject.GetComponent<Renderer>().material;
		shadow_material.SetColor(material_property,set_color);
		tf_ = transform;
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{

		// LateUpdate runs after every Update, so the target has already moved for this frame.
		if(target_!=null&&fixed_height_)
		{
			to_ = target_.position;
			to_.y = 0.003f;
			tf_.position = to_;
			tf_.localEulerAngles = Vector3.zero;
		}
	}

	void OnDestroy (){
		if(shadow_material!=null)
		Destroy(shadow_material);
	}
}
