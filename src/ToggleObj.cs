/*
 * Switches a UI component between preset parameter sets by index. ToggleBase checks the index
 * against a list supplied by the subclass and applies the chosen entry through ReflectParam. The
 * label, localized-label and sprite subclasses build that list in Awake by casting their
 * serialized lists, so Toggle relies on Awake having run. ToggleLocalizeLabel also asks its
 * subscribed handlers for insert texts before each toggle.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using UIParameter;

/// <summary>
/// Non-generic base, so callers can hold any toggle and switch it by index.
/// </summary>
public abstract class ToggleType : MonoBehaviour
{
	public abstract void Toggle(int next_index);
}


public abstract class ToggleBase<T, U> : ToggleType
	where T : MonoBehaviour
	where U: class, IUIParameter<T>
{
	
	[SerializeField]
	protected T target_component_;

	/// <summary>
	/// Logs an error and returns without any change when the target is missing or next_index is
	/// past the end of the list.
	/// </summary>
	public override void Toggle(int next_index)
	{
		if(target_component_ == null)
		{
			Debug.LogError("Target UI component is null", gameObject);
			return;
		}
		if(next_index >= param_list.Count)
		{
			Debug.LogError("index is out of param (Scriptable Object) range.", gameObject);
			return;
		}
		Modify(target_component_, param_list[next_index]);

	}
	/// <summary>
	/// By default the parameter writes itself onto the target; subclasses can add steps after this.
	/// </summary>
	virtual protected void Modify(T target, IUIParameter<T> next_param)
	{
		next_param.ReflectParam(target);
	}

	protected abstract List<IUIParameter<T>> param_list{ get; }
}


public class ToggleLabelStyle : ToggleBase<UILabel, UIParameter.ILabelParam>
{
	[Serializable]
	public class ToggleLabelParam : IUIParameter<UILabel>, UIParameter.ILabelParam
	{
		[SerializeField]
		List<UIParameter.LabelParamObjectType> params_of_each_toggle_;
		/// <summary>
		/// An ExternalizedUILabel gets a copy of the whole list and applies it itself; any other
		/// UILabel has each parameter applied in list order.
		/// </summary>
		public void ReflectParam(UILabel target)
		{
			var label = target as ExternalizedUILabel;
			if(label != null)
			{
				label.param_objects_ = 
					new List<UIParameter.LabelParamObjectType>(
						params_of_each_toggle_);
				label.ReflectParam();
			}
			else
			{
				foreach(var param in params_of_each_toggle_)
				{
					param.ReflectParam(target);
				}
			}
		}
	}
	[SerializeField]
	protected List<ToggleLabelParam> param_object_list_;	
	private List<IUIParameter<UILabel>> casted_param_list_;
	/// <summary>
	/// Builds the interface-typed list that param_list returns.
	/// </summary>
	private void Awake()
	{
		casted_param_list_ = param_object_list_.Cast<IUIParameter<UILabel>>().ToList();
	}
		
	protected override List<IUIParameter<UILabel>> param_list
	{
		get
		{
			return casted_param_list_;
		}
	}
}
/// <summary>
/// テキストを切り替える
/// </summary>
public class ToggleLocalizeLabel : ToggleBase<LocalizeUILabel, UIParameter.LocalizeLabelParam>
{
	[SerializeField]
	private List<UIParameter.LocalizeLabelParam> param_list_;
	protected Func<int, string[]> get_insert_texts_;
	private string[] dynamic_insert_texts_;

	/// <summary>
	/// Handlers are combined into one delegate. As with any multicast Func, when several are
	/// subscribed only the last one's return value is used.
	/// </summary>
	public event Func<int, string[]> get_insert_texts
	{
		add
		{
			get_insert_texts_ += value;
		}
		remove
		{
			get_insert_texts_ -= value;
		}
	}
	/// <summary>
	/// The getter returns a copy of the serialized list; the setter replaces the list that Toggle
	/// reads.
	/// </summary>
	public List<UIParameter.LocalizeLabelParam> localize_param_list
	{
		get { return new List<UIParameter.LocalizeLabelParam>(param_list_); } 
		set { 	casted_param_list_ = value.Cast<IUIParameter<LocalizeUILabel>>().ToList();}

	}
	
	private List<IUIParameter<LocalizeUILabel>> casted_param_list_;
	private void Awake()
	{
		casted_param_list_ = param_list_.Cast<IUIParameter<LocalizeUILabel>>().ToList();
	}

	protected override List<IUIParameter<LocalizeUILabel>> param_list
	{
		get
		{
			return casted_param_list_;
		}
	}

	/// <summary>
	/// Drops insert-text handlers and cached texts.
	/// </summary>
	virtual protected void OnDespawned()
	{
		get_insert_texts_ = null;
		dynamic_insert_texts_ = null;
	}
	/// <summary>
	/// Fetches the texts for this index first, so Modify, called from base.Toggle, can apply them
	/// after the parameter is reflected.
	/// </summary>
	public override void Toggle(int next_index)
	{
		dynamic_insert_texts_ = get_insert_texts_ == null
								? null
								: get_insert_texts_(next_index);

		base.Toggle(next_index);
	}

	override protected void Modify(LocalizeUILabel target, IUIParameter<LocalizeUILabel> next_param)
	{
		base.Modify(target, next_param);
		// With no texts fetched, the label keeps whatever InsertText the parameter left.
		if(dynamic_insert_texts_ != null)
		{
			target.InsertText = dynamic_insert_texts_;
		}
	}
}

public class ToggleSprite : ToggleBase<UISprite, UIParameter.SpriteParam>
{
	/// <summary>
	/// Starts with one default SpriteParam so index 0 is valid.
	/// </summary>
	[SerializeField]
	protected List<UIParameter.SpriteParam> param_list_ = new List<UIParameter.SpriteParam>(){ new UIParameter.SpriteParam()};

	

	private List<IUIParameter<UISprite>> casted_param_list_;

	private void Awake()
	{
		casted_param_list_ = param_list_.Cast<IUIParameter<UISprite>>().ToList();
	}

	protected override List<IUIParameter<UISprite>> param_list
	{ 
		get 
		{
			return casted_param_list_;
		}
	}

	
}
