using UnityEngine;
using MoonDataFormat;

//--- SkillDetailWindow用のDetail情報だけ抜粋----
public class EmblemInformationDetail : MonoBehaviour {

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}
}
