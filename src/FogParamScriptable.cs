using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class FogParamScriptable : ScriptableObject {
	
	public FogMode fogMode = FogMode.ExponentialSquared;
	public Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	public bool fog;
	[Range(0f, 1f)]
	public float fogDensity = 0.01f;
	public float fogStartDistance;
	public float fogEndDistance = 300.0f;
}
