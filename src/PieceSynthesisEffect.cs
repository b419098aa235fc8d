/*
 * Plays the synthesis sound and spawns a pooled particle effect. It then waits until each particle
 * system in the effect has stopped, and only then does is_end become true. Reset despawns an
 * effect left from an earlier spawn of this pooled object.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class PieceSynthesisEffect : MenuPrefabBase
{
	private PoolSystem pool_;
	private Transform spawn_effect_;
	private bool is_end_ = false;

	[SerializeField]
	private Transform effect_;
	private List<ParticleSystem> particle_system_list_ = new List<ParticleSystem>();


	void OnSpawned()
	{
		Reset();
		pool_ = GameSystem.instance.pool_system;
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0008", false );
		spawn_effect_ = pool_.Spawn( "Menu", effect_, Vector3.zero, Quaternion.identity, this.transform );
		spawn_effect_.localPosition = new Vector3( -300, 100, 0 );
		spawn_effect_.localScale    = Vector3.one;
		var temp = spawn_effect_.GetComponentsInChildren<ParticleSystem>();
		particle_system_list_ = new List<ParticleSystem>( temp );

		StartCoroutine( WaitEffectEnd() );	
	}


	private IEnumerator WaitEffectEnd()
	{
		// Systems are checked one after another, with an extra frame after each, so is_end_ turns
		// true only after every system has stopped.
		foreach( var system in particle_system_list_ )
		{
			while( true )
			{
				if( system.isStopped )
				{
					break;
				}

				yield return null;
			}

			yield return null;
		}

		is_end_ = true;
	}

	private void Reset()
	{
		if( spawn_effect_ != null )
		{
			// spawn_effect_ is not cleared here, because OnSpawned overwrites it right after.
			pool_.Despawn( "Menu", spawn_effect_, 0f );
		}

		particle_system_list_.Clear();
		is_end_ = false;
	}


	public bool is_end 
	{
		get 
		{
			return is_end_;
		}
	}
}
