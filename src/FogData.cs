/*
 * Applies fog settings to Unity's global RenderSettings once the battle background controller
 * reports is_end. Start launches waitCol, which waits frame by frame, then ReadParamSet copies the
 * background's fog parameters into the public fields and SetValue writes them through the private
 * wrapper properties.
 */
using UnityEngine;
using System.Collections;

public class FogData : MonoBehaviour
{
	public FogMode fogMode = FogMode.ExponentialSquared;
	public Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	public bool fog;
	[Range(0f, 1f)]
	public float fogDensity = 0.01f;
	public float fogStartDistance;
	public float fogEndDistance = 300.0f;
	
	/// <summary>
	/// The private properties below read and write RenderSettings directly, so assigning them
	/// changes fog for the whole scene.
	/// </summary>
	private bool _fog
	{
		get
		{
			return RenderSettings.fog;
		}
		
		set
		{
			RenderSettings.fog = value;
		}
	}
	
	private FogMode _fogMode
	{
		get
		{
			return RenderSettings.fogMode;
		}
		
		set
		{
			RenderSettings.fogMode = value;
		}
	}
	
	private Color _fogColor
	{
		get
		{
			return RenderSettings.fogColor;
		}
		
		set
		{
			RenderSettings.fogColor = value;
		}
	}
	
	private float _fogDensity
	{
		get
		{
			return RenderSettings.fogDensity;
		}
		
		set
		{
			RenderSettings.fogDensity = value;
		}
	}
	
	private float _fogStartDistance
	{
		get
		{
			return RenderSettings.fogStartDistance;
		}
		
		set
		{
			RenderSettings.fogStartDistance = value;
		}
	}
	
	private float _fogEndDistance
	{
		get
		{
			return RenderSettings.fogEndDistance;
		}
		
		set
		{
			RenderSettings.fogEndDistance = value;
		}
	}
	
    void Start()
    {
		StartCoroutine(waitCol());
    }
	
	private IEnumerator waitCol()
	{
		// The loop checks is_end once per frame; if it never becomes true, fog is never applied.
		while(!GameSystem.instance.data_system.battle_data_system.back_ground_ctrl.is_end)
		{
			yield return null;
		}
		
		ReadParamSet();
		
		SetValue();
		
		yield break;
	}
	
	private void ReadParamSet()
	{
		// Any exception is swallowed: fields assigned before the throw keep their new values, the
		// rest keep their inspector values, and SetValue still runs.
		try
		{
			BattleBackGroundParam back_groundp = GameSystem.instance.data_system.battle_data_system.back_ground_ctrl.background_param;
			// Once the parameter object is reached, fog is switched on whatever the inspector's
			// fog value was.
			fog = true;
			fogMode = back_groundp.fogMode;
			fogColor = back_groundp.fogColor;
			fogDensity = back_groundp.fogDensity;
			fogStartDistance = back_groundp.fogStartDistance;
			fogEndDistance = back_groundp.fogEndDistance;
		}catch{}
	}
	
	private void SetValue()
	{
	
		//fog
		_fog = fog;
		
		_fogMode = fogMode;
		
		_fogColor = fogColor;
		
		_fogDensity = fogDensity;
		
		_fogStartDistance = fogStartDistance;
		
		_fogEndDistance = fogEndDistance;
	}
	
}
