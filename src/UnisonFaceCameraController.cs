/*
 * Builds four union-attack face cameras and a background from prefabs. When a player-side
 * character acts, it moves one camera onto each non-stunned player's model, shifts its viewport x,
 * and starts slide-in animations one per frame. InitUnionAttackCamera must run before
 * SetUnionAttackCamera, which reads the face_camera entries filled there. InitUnisonBackGround
 * must run before BackgroundRender.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnisonFaceCameraController : MonoBehaviour
{
	[SerializeField]
	private BattleStateManager manage_;
	
	[SerializeField]
	private Transform[] union_attack_face_camera_pos = new Transform[4];
	/// <summary>
	/// Filled by InitUnionAttackCamera with each instance's component. Index-matched to
	/// union_attack_face_camera_pos.
	/// </summary>
	private UnisonAttacFaceCamera[]	face_camera = new UnisonAttacFaceCamera[4];
	
	private GameObject UnisonFaceCameraBackGround;
	
	public void InitUnionAttackCamera()
	{
		for (int i = 0; i < 4; ++i) 
		{
			// Replaces any transform assigned in the inspector. Each instance starts inactive
			// under the false model anchor.
			union_attack_face_camera_pos[i] = Instantiate(Resources.Load("Prefabs/Battle/UnionAttackFaceCamera")as GameObject).transform;
			union_attack_face_camera_pos[i].gameObject.SetActive(false);
			union_attack_face_camera_pos[i].SetParent(manage_.model_root.GetModelAnchors(false).transform,false);
			face_camera[i] = union_attack_face_camera_pos[i].gameObject.GetComponent<UnisonAttacFaceCamera>();
		}
	}
	
	public void InitUnisonBackGround()
	{
		UnisonFaceCameraBackGround = Instantiate(Resources.Load("Prefabs/Battle/UnionAttackBackGround")as GameObject);
		UnisonFaceCameraBackGround.gameObject.SetActive(false);
		UnisonFaceCameraBackGround.transform.SetParent(this.transform,false);
	}
	public void SetUnionAttackCamera(bool flag)
	{
		//フレンドを含むプレイヤーキャラクターがユニゾンアタックを行う場合
		if(manage_ != null)
		{
			// Kinds ordered at or below kFriend are the player side, friends included.
			if(manage_.action_chara_ != null && manage_.action_chara_.KIND <= CharacterKind.kFriend)
			{
				List<CharacterControl> kizuna_player_list = GetKizunaDriveCharacter(manage_.player_list);
				int display_chara_num = kizuna_player_list.Count;
				float camera_width = 0f;
				// Ascending player_number, so slot order follows player order.
				kizuna_player_list.Sort((CharacterControl a,CharacterControl b)=> a.player_number - b.player_number);
				// The starting x grows by 0.1 for each character shown, from 0.4 for one to 0.7
				// for four.
				switch (display_chara_num) 
				{
					case 1:
						camera_width = 0.4f;
					break;
					case 2:
						camera_width = 0.5f;
					break;
					case 3:
						camera_width = 0.6f;
					break;
					case 4:
						camera_width = 0.7f;
					break;
				}
				
				for (int object_num = 0; object_num < display_chara_num; object_num++) 
				{
					// For example, three characters give x values 0.6, 0.4 and 0.2. Only rect.x
					// changes, while y, width and height are kept.
					float width = camera_width - (0.2f * object_num);
					face_camera[object_num].face_camera.rect = new Rect(width,face_camera[object_num].face_camera.rect.y,face_camera[object_num].face_camera.rect.width,face_camera[object_num].face_camera.rect.height);
					Transform modelTransform = kizuna_player_list[object_num].BattleMotion.modelTransform;
					union_attack_face_camera_pos[object_num].SetParent(modelTransform,false);
					union_attack_face_camera_pos[object_num].gameObject.SetActive(flag);
				}
				// Started by name, so the string must match the coroutine's method name.
				StartCoroutine("TransformUnionAttackCamera",display_chara_num);
				return;
			}
			//それ以外ならもとの見た目のまま
			foreach (Transform camera_tra in union_attack_face_camera_pos) 
			{
				camera_tra.gameObject.SetActive(flag);
			}
		}
	}
	
	/// <summary>
	/// 気絶しているキャラクターを見た目に映さないようにする
	/// </summary>
	/// <returns>The kizuna drive character.</returns>
	/// <param name="current_player_list">Current player list.</param>
	private List<CharacterControl> GetKizunaDriveCharacter(List<CharacterControl> current_player_list)
	{
		List<CharacterControl> kizuna_player_list = new List<CharacterControl>();
		foreach (var chara in current_player_list) 
		{
			// Stunned characters are skipped, so they get no face camera slot.
			if(chara.CheckCondition(ConditionKind.kSTUN))	continue;
			kizuna_player_list.Add(chara);
		}
		return kizuna_player_list;
	}
	
	
	private IEnumerator TransformUnionAttackCamera(int kizuna_player_num)
	{
		for (int object_num = 0; object_num < kizuna_player_num; object_num++) 
		{
			// Even slots run the reversed animation and odd slots run it forward, one slot per
			// frame.
			if(object_num % 2 == 0)
				face_camera[object_num].UpSlideIn();
			else
				face_camera[object_num].DownSlideIn();
			yield return null;
		}
		
	}
	
	public void BackgroundRender(bool flag)
	{
		UnisonFaceCameraBackGround.SetActive(flag);
	}
	public void UnisonCameraDestroy()
	{
	}
}
