using System.Collections.Generic;
using UnityEngine;
using UnityChan;

/// <summary>
/// 揺れ骨の初期化. Keeps the swinging parts of one character (and its body's colliders) under the
/// spring manager on the character's root.
/// </summary>
public class SpringBoneInitializer : MonoBehaviour
{
	public SpringManager				manager;										//!< 揺れ骨の管理
	List<SpringBoneSetter>				setter_list_	= new List<SpringBoneSetter>();	//!< 揺れる部分
	SpringColliderSetter				collider_		= null;							//!< 体の当たり

	public void Initialization( Transform in_root )
	{
		manager = in_root.GetComponent<SpringManager>();
		if( manager == null )
		{
			manager = in_root.gameObject.AddComponent<SpringManager>();
		}
	}

	public void SetSpringBoneSetter( SpringBoneSetter in_setter )
	{
		if( !setter_list_.Contains( in_setter ) )
		{
			setter_list_.Add( in_setter );
		}
	}

	public void SetSpringColliderSetter( SpringColliderSetter in_collider )
	{
		collider_ = in_collider;
	}

	public void RemoveSpringBoneSetter( SpringBoneSetter in_setter )
	{
		setter_list_.Remove( in_setter );
	}

	public void RemoveAllSpringBoneSetter()
	{
		setter_list_.Clear();
		collider_ = null;
	}
}
