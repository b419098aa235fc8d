/*
 * Spawns and plays the visual effects of the memoria menu. Load takes the effect list and
 * screen-flag list for a tab and spawns each effect from the "Memoria" pool, under either this
 * object or the model parent. It hides each effect and switches every spawned effect back on one
 * frame later. Two arousal effects are delayed through managed coroutines instead. LoadEmblem adds
 * the result effects, and Release stops pending spawns and returns everything to the pool. Play
 * and Stop separately drive single effect players that are instantiated once and cached per
 * MemoriaEffectType.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaEffectController : MonoBehaviour
	{
		/// <summary>
		/// Effects of the loaded tab. Index i pairs with is_screen_flag_list_[i], so each tab's
		/// effect list and screen-flag list need the same length.
		/// </summary>
		private List<Transform> effect_list_;
		/// <summary>
		/// Every transform spawned from the pool since the last Release. SpawnWait activates all of
		/// them, and Release despawns all of them.
		/// </summary>
		private List<Transform> spawn_effect_list_;
		private List<bool>      is_screen_flag_list_;

		[SerializeField] private Camera              effect_camera_;
		[SerializeField] private Camera              ui_camera_;
		[SerializeField] private Transform      star_frame_parent_;
		[SerializeField] private List<Transform> training_effect_list_;
		[SerializeField] private List<bool>      training_is_screen_list_;
		[SerializeField] private List<Transform> evolution_effect_list_;
		[SerializeField] private List<bool>      evolution_is_screen_list_;
		[SerializeField] private List<Transform> arosal_effect_list_;
		[SerializeField] private List<bool>      arosal_is_screen_list_;
		[SerializeField] private List<Transform> skill_effect_list_;
		[SerializeField] private List<bool>      skill_is_screen_list_;
		[SerializeField] private List<Transform> emblem_effect_list_;
		[SerializeField] private List<bool>      emblem_is_screen_list_;
		[SerializeField] private Transform       model_effect_parent_;

		/// <summary>
		/// Parent chosen by the last SetParentTransform call. LoadEmblem reuses whatever was set
		/// there.
		/// </summary>
		private Transform parent_transform_;

		/// <summary>
		/// Handles of delayed spawns, kept so that Release can stop any that have not fired yet.
		/// </summary>
		private          List<ManagedCoroutine>                         spawn_coroutine_ = new List<ManagedCoroutine>();
		/// <summary>
		/// One instantiated player per effect type, created on the first Play of that type and
		/// reused after that.
		/// </summary>
		private readonly Dictionary<MemoriaEffectType, TimeLagSpawner>  effect_instances_ = new Dictionary<MemoriaEffectType, TimeLagSpawner>();

		[SerializeField] private TimeLagSpawner         powerup_effect_prefab_;
		[SerializeField] private EvolutionEffectPlayer  evolution_effect_prefab_;
		[SerializeField] private TimeLagSpawner         raise_rack_effect_prefab_;
		[SerializeField] private TimeLagSpawner         awake_effect_prefab_;
		[SerializeField] private TimeLagSpawner         powerup_symbol_succeeded_effect_prefab_;
		[SerializeField] private TimeLagSpawner         powerup_symbol_failed_effect_prefab_;
		public List<Transform> spawn_effect_list { get { return spawn_effect_list_; } }

		public void Init()
		{
			effect_list_ = new List<Transform>();
			effect_list_.Clear();

			spawn_effect_list_ = new List<Transform>();
			spawn_effect_list_.Clear();

			is_screen_flag_list_ = new List<bool>();
			is_screen_flag_list_.Clear();
		}

		/// <summary>
		/// Screen effects go under this controller; all other effects go under
		/// model_effect_parent_.
		/// </summary>
		private void SetParentTransform( bool is_screen_effect )
		{
			if ( is_screen_effect )
			{
				parent_transform_ = transform;
			}
			else
			{
				parent_transform_ = model_effect_parent_;
			}
		}

		/// <summary>
		/// Load appends to the lists instead of replacing them. Release must run before another tab
		/// is loaded, or the previous tab's entries stay at the front and shift the indices. Tab
		/// types not handled by the switch add no effects.
		/// </summary>
		public void Load( TabType type )
		{
			var pool_system = GameSystem.instance.pool_system;
			

			switch ( type )
			{
				case TabType.kTraining:
					effect_list_.AddRange( training_effect_list_ );
					is_screen_flag_list_.AddRange( training_is_screen_list_ );
					break;

				case TabType.kEvolution:
					effect_list_.AddRange( evolution_effect_list_ );
					is_screen_flag_list_.AddRange( evolution_is_screen_list_ );
					break;

				case TabType.kArousal:
					effect_list_.AddRange( arosal_effect_list_ );
					is_screen_flag_list_.AddRange( arosal_is_screen_list_ );
					break;
				case TabType.kSkill:
					effect_list_.AddRange( skill_effect_list_ );
					is_screen_flag_list_.AddRange( skill_is_screen_list_ );
					break;
			}

			// For arousal, indices 1 and 2 are started through coroutines, with delays of 1.8 s
			// and 0.8 s, and skipped here. Every other index spawns immediately.
			for ( var i = 0; i < effect_list_.Count; i++ )
			{
				ManagedCoroutine coroutine = null;
				Transform trans = null;
				var is_play_wait = false;
				switch ( type )
				{
				    case TabType.kArousal:
				            switch ( i )
				            {
				                case 1:
				                    coroutine = GameSystem.instance.coroutine_manager.Run( PlayWait ( 1.80f, i, new Vector3( 0, 0.50f, 0 ) ) );
				                    spawn_coroutine_.Add( coroutine );
				                    is_play_wait = true;
				                    break;
				                case 2:
				                    coroutine = GameSystem.instance.coroutine_manager.Run( PlayWait ( 0.80f, i, new Vector3( 0, 0, 0 ) ) );
				                    spawn_coroutine_.Add( coroutine );
				                    is_play_wait = true;
				                    break;
				            }
				        
				        break;
				}

				if ( !is_play_wait )
				{
					SetParentTransform( is_screen_flag_list_[i] );
					// The world position passed to Spawn does not matter, because the local values
					// are reset right after it.
					trans = pool_system.Spawn ( "Memoria", effect_list_[i], Vector3.zero, Quaternion.identity, parent_transform_ );
					trans.localPosition    = Vector3.zero;
					trans.localScale       = Vector3.one;
					trans.localEulerAngles = Vector3.zero;

		            // Per-tab offsets: training index 0 is raised to y 0.9, and evolution indices
		            // 0 and 1 are moved to x 0.96.
		            switch ( type )
		            {
		                case TabType.kTraining:
		                    switch ( i )
		                    {
		                        case 0:
		                            trans.localPosition = new Vector3( 0, .90f, 0 );
		                            break;
		                    }
		        
		                    break;
		                case TabType.kEvolution:
		                    if ( i < 2 )
		                    {
		                        trans.localPosition = new Vector3( 0.96f, 0f, 0f );
		                    }
		                    break;
		            }

					spawn_effect_list_.Add ( trans );
					// The effect is hidden now and shown by SpawnWait a frame later. Each spawn
					// starts its own SpawnWait, and each SpawnWait re-activates the whole list.
					trans.gameObject.SetActive( false );
					StartCoroutine ( SpawnWait () );
				}
			}
		}

		/// <summary>
		/// Spawns the emblem for a result and clamps any value above 1 to 1, so a result of 3
		/// selects emblem_effect_list_[1]. A result of 1 also adds the first training effect. These
		/// effects use the parent that SetParentTransform last chose, and they are not deactivated
		/// here.
		/// </summary>
		public void LoadEmblem( int result)
		{
			var pool_system = GameSystem.instance.pool_system;
			if ( result > 1 )
			{
				result = 1;
			}
			var emblem_trans = pool_system.Spawn ( "Memoria", emblem_effect_list_[result], Vector3.zero, Quaternion.identity, parent_transform_ );
			emblem_trans.localPosition = Vector3.zero;
			emblem_trans.localScale    = Vector3.one;
			spawn_effect_list_.Add ( emblem_trans );

			if ( result == 1 )
			{
				for ( var i = 0; i < 1; i++ )
				{
					var trans = pool_system.Spawn( "Memoria", training_effect_list_[i], Vector3.zero, Quaternion.identity, parent_transform_ );
					trans.localPosition    = Vector3.zero;
					trans.localScale       = Vector3.one;

					spawn_effect_list_.Add ( trans );
				}
			}
		}

		/// <summary>
		/// Delayed spawn for one effect index. After the given number of seconds it places the
		/// effect at pos, turned 180 degrees about Y, then hides it and schedules its activation
		/// like the direct path. It reads effect_list_ only when it fires, which is why Release
		/// stops these coroutines before clearing the lists.
		/// </summary>
		IEnumerator PlayWait( float time, int effect_id, Vector3 pos )
		{
			yield return new WaitForSeconds( time );

			SetParentTransform( is_screen_flag_list_[effect_id] );
			var trans = GameSystem.instance.pool_system.Spawn( "Memoria", effect_list_[effect_id], Vector3.zero, Quaternion.identity, parent_transform_ );
			trans.localPosition    = pos;
			trans.localScale       = Vector3.one;
			trans.localEulerAngles = new Vector3( 0f, 180f, 0f );

			spawn_effect_list_.Add( trans );
			trans.gameObject.SetActive( false );
			StartCoroutine( SpawnWait () );
		}

		IEnumerator SpawnWait()
		{
			//処理落ち時のVECTOR操作を対象外にするため1フレーム遅らせる
			yield return null;

			for ( var i = 0; i < spawn_effect_list_.Count; i++ )
			{
				spawn_effect_list_[i].gameObject.SetActive( true );
			}
		}

		/// <summary>
		/// Stops pending delayed spawns first, so none can add to spawn_effect_list_ after it is
		/// emptied. Then it despawns every spawned effect and clears all three lists for the next
		/// Load.
		/// </summary>
		public void Release()
		{
			var pool_system = GameSystem.instance.pool_system;
			foreach ( var coroutine in spawn_coroutine_ )
			{
				GameSystem.instance.coroutine_manager.Stop( coroutine );
			}
			spawn_coroutine_.Clear();

			foreach ( var effect in spawn_effect_list_ )
			{
				pool_system.Despawn( "Memoria", effect );
			}

			effect_list_.Clear();
			spawn_effect_list_.Clear();
			is_screen_flag_list_.Clear();
		}

		/// <summary>
		/// Creates the effect on its first use and plays it. argument is used only by Evolution,
		/// which also receives the cameras and the star frame parent before it plays.
		/// </summary>
		public void Play(MemoriaEffectType effect_type, int argument = 0)
		{
            switch(effect_type)
			{
				case MemoriaEffectType.Powerup:
                    var instance = InstantiateIfNeed(effect_type, powerup_effect_prefab_);
                    instance.Play();
                    break;

				case MemoriaEffectType.Evolution:
                    var instance2 = InstantiateIfNeed(effect_type, evolution_effect_prefab_);
                    instance2.InitCamera(ui_camera_, effect_camera_, star_frame_parent_);
                    instance2.Play(argument);
                    break;

				case MemoriaEffectType.SymbolSucceeded:
					var instance3 = InstantiateIfNeed(effect_type, powerup_symbol_succeeded_effect_prefab_);
                    instance3.Play();
					break;

				case MemoriaEffectType.SymbolFailed:
					var instance4 = InstantiateIfNeed(effect_type, powerup_symbol_failed_effect_prefab_);
                    instance4.Play();
					break;
				
				case MemoriaEffectType.RaiseRack:
					var instance5 = InstantiateIfNeed(effect_type, raise_rack_effect_prefab_);
                    instance5.Play();
					break;
			}
		}

		/// <summary>
		/// Caches one instance per effect type under this transform, keeping the prefab's local
		/// pose. Play always pairs a given type with the same prefab field, so the cast back to T
		/// matches the stored instance.
		/// </summary>
		private T InstantiateIfNeed<T>( MemoriaEffectType effect_type, T prefab ) where T : TimeLagSpawner
		{
			if ( !effect_instances_.ContainsKey( effect_type ) )
			{
                var instanciedPrefab = Instantiate<T>(prefab);
				instanciedPrefab.transform.SetParent( transform, false );

				effect_instances_.Add( effect_type, instanciedPrefab );
			}

            return effect_instances_[effect_type] as T;
		}

		/// <summary>
		/// Works only after Play has created that type's instance; otherwise the dictionary lookup
		/// throws KeyNotFoundException.
		/// </summary>
		public void Stop(MemoriaEffectType effect_type)
		{
			effect_instances_[effect_type].Stop();
		}

		public enum MemoriaEffectType
		{
			Powerup,
			Evolution,
			SymbolSucceeded,
			SymbolFailed,
			RaiseRack,
		}
	}
}
