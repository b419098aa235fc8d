using UnityEngine;

/// <summary>
/// An effect object made of particle systems: play shows it and starts every particle system under
/// it, stop hides it.
/// </summary>
public class ParticleCtrl : MonoBehaviour
{
	public void play()
	{
		gameObject.SetActive( true );
		foreach( ParticleSystem particle in GetComponentsInChildren<ParticleSystem>( true ) )
		{
			particle.Play();
		}
	}

	public void stop()
	{
		gameObject.SetActive( false );
	}
}
