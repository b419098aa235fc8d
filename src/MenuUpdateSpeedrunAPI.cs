/*
 * Menu step that moves straight to the "Success" state when it starts.
 */
using UnityEngine;
using ConnectSetting;

/// <summary>
/// スピードラン内でのAPIコネクションを機能させるメニュー
/// </summary>
public class MenuUpdateSpeedrunAPI : MenuPrefabBase
{
	void Start() {
		NextState("Success");
	}
}
