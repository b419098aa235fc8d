/*
 * Base component for memoria info panels. On Awake it instantiates nested panels under their
 * configured parents and one common icon per icon parent. SetData fills this panel through the
 * virtual UpdateUI and then passes the same equipment to every nested panel, so a whole tree of
 * panels is updated in one call. It also moves its widgets' depth as a group, offers pool spawn
 * helpers, and toggles model and effect depth through the menu's state controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaInfoBase : MonoBehaviour
	{
		/// <summary>
		/// The first widget's depth stands for the panel's depth. Setting depth moves all of these
		/// widgets by the same amount.
		/// </summary>
		[SerializeField] private List<UIWidget> own_widgets_to_manage_depth_;
		
		[Serializable]
		public class NestedUI
		{
			[Header("Set child transform (Hierarchy)")]
			public Transform instance_parent;

			[Header("Set prefab (Resource)")]
			public MemoriaInfoBase prefab_;
		}
		[SerializeField] private List<NestedUI>      nested_prefab_list_;
		[SerializeField] private MenuCommonIcon      common_icon_prefab_;
		[SerializeField] private List<Transform> icon_parents_;

		/// <summary>
		/// Looked up lazily on first access through state_context.
		/// </summary>
		private MemoriaStateCtrl                 state_context_;
		protected List<MemoriaInfoBase>                     nested_instance_list_ = new List<MemoriaInfoBase>();
		protected List<MenuCommonIcon>           common_icon_instances_ = new List<MenuCommonIcon>();

		protected virtual void Awake()
		{
			foreach ( var nested in nested_prefab_list_ )
			{
				var comp = Instantiate( nested.prefab_ );
				var trans = comp.transform;
				// The instance is parented first, so the reset values below are relative to
				// instance_parent.
				trans.parent        = nested.instance_parent;
				trans.localPosition = Vector3.zero;
				trans.localScale    = Vector3.one;
				trans.localRotation = Quaternion.identity;
				nested_instance_list_.Add( comp );
			}

			foreach ( var icon_parent in icon_parents_ )
			{
				var icon                     = Instantiate( common_icon_prefab_ );
				var icon_trans               = icon.transform;
				icon_trans.SetParent( icon_parent );
				icon_trans.localPosition     = Vector3.zero;
				icon_trans.localScale        = Vector3.one;
				common_icon_instances_.Add( icon );
			}
		}

		public void SetData( UserEquipParam equip )
		{
			// This panel's own UI is filled first, then each nested panel, and each nested panel
			// recurses the same way.
			UpdateUI( equip );

			foreach ( var nested in nested_instance_list_ )
			{
				nested.SetData( equip );
			}
		}

		protected int current_depth
		{
			get
			{
				if ( own_widgets_to_manage_depth_.Count <= 0 )
				{
					return 0;
				}
				
				return own_widgets_to_manage_depth_[0].depth;
			}
		}

		public int depth
		{
			get
			{
				return current_depth;
			}
			// Keeps the widgets' relative order: widgets at 10 and 12, set to 20, get a difference
			// of 10 and end at 20 and 22. With no widgets nothing changes, and the getter returns
			// 0.
			set
			{
				if ( own_widgets_to_manage_depth_.Count == 0 )
				{
					return;
				}
				
				var depth_diff_each_widget = value - current_depth;

				foreach ( var w in own_widgets_to_manage_depth_ )
				{
					w.depth = w.depth + depth_diff_each_widget;
				}
			}
		}

		protected virtual void UpdateUI( UserEquipParam equip )
		{}
		
		protected Transform SpawnHelper( Transform prefab, Transform parent )
		{
			var instance = pool_system.Spawn( "Memoria", prefab, Vector3.zero, Quaternion.identity, parent );
			instance.localPosition = Vector3.zero;
			instance.localScale = Vector3.one;
			return instance;
		}

		/// <summary>
		/// With a despawn_parent, the instance is moved there and its local position and scale are
		/// reset before it goes back to the pool.
		/// </summary>
		protected void DespawnHelper( Transform instance, Transform despawn_parent = null )
		{
			if ( despawn_parent != null )
			{
				instance.parent          = despawn_parent;
				instance.transform.localPosition = Vector3.zero;
				instance.transform.localScale    = Vector3.one;
			}
			pool_system.Despawn( "Memoria", instance );
		}

		protected DictionaryDataSystem dict_system { get { return GameSystem.instance.data_system.dictionary_data_system; } }
		protected UserParam user_param { get { return GameSystem.instance.data_system.user_param; } }
		protected PoolSystem pool_system { get { return GameSystem.instance.pool_system; } }

		protected MemoriaStateCtrl state_context
		{
			get
			{
				if ( state_context_ == null )
				{
					// Needs a root object named MemoriaMain that carries a MemoriaMain component.
					// The controller is cached after the first lookup.
					var main = GameObject.Find( "/MemoriaMain" ).GetComponent<MemoriaMain>();
					state_context_ = main.state_ctrl;
				}
				return state_context_;
			}
		}

		/// <summary>
		/// Runs while a detail window opens and acts only in MemoriaSkillEffectState. It takes the
		/// model out of the effect depth and lets the effects use the detail-window depth;
		/// LoadModel reverses both steps.
		/// </summary>
		protected void ReleaseModel()
		{
			if ( !state_context.StateIs<MemoriaSkillEffectState>() )
			{
				return;
			}
			state_context.ChangeModelDepthForEffectState( false );
			state_context.ChangeEffectDepthForDetailWindow( true );
		}

		protected void LoadModel()
		{
			if ( !state_context.StateIs<MemoriaSkillEffectState>() )
			{
				return;
			}
			state_context.ChangeModelDepthForEffectState( true );
			state_context.ChangeEffectDepthForDetailWindow( false );
		}

		protected virtual UserEquipParam model_equip { get; set; }
	}
}
