/*
 * Loads a character model for a screen display and then passes motion, face, gaze and emotion-icon
 * commands on to its MotionControl and CharacterResourcesManager. load starts loadCoroutine, which
 * chooses a character id from the user's party and friend data, builds avatar data, waits for the
 * resources manager, and then wires up the animator and motion control. Callers poll is_load
 * before they use the model, because most members dereference motion_ctrl_ or resources_manager_.
 * Movement and rotation coroutines share the single enumerator_ slot, so starting one stops
 * whichever one was running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ModelControl : MonoBehaviour 
{
	MotionControl motion_ctrl_;

	/// <summary>
	/// This is a setter only, so a MotionControl can be supplied without going through load.
	/// </summary>
	public MotionControl motion_ctrl
    {
        set { motion_ctrl_ = value; }
    }


    int chara_id_ = 0;

    public int chara_id
    {
        get
        {
            return chara_id_;
        }
    }

	
    bool is_load_ = false;
    int num_ = 0;

    public void InputPosition(Vector3 pos)
    {

    }

	IEnumerator loadCoroutine(Transform in_target,Transform in_light_anchor,GameObject in_root,Vector3 in_pos,Vector3 in_scl,int in_number,int in_chara_id,bool is_download)
    {
        // is_load is cleared at the start so that pollers wait during a reload.
        is_load_ = false;

        chara_id_ = in_chara_id;

        this.gameObject.transform.localScale = in_scl;
        this.gameObject.transform.localPosition = in_pos;

		num_ = in_number;
		// The manager component is added only when none has been supplied, either by the
		// resources_manager setter or by an earlier load.
		if (resources_manager_ == null)
		{
			resources_manager_ = this.gameObject.AddComponent<CharacterResourcesManager>();
		}

		UserParam user_data = GameSystem.instance.data_system.user_param;
        int character_id = 0;

        BattleDataSystem battle_data_system = GameSystem.instance.data_system.battle_data_system;
        // In speed runs in_chara_id indexes the selected party. For example, with 3 members an
        // index of 3 falls back to the friend leader's avatar when its id is above 0, and
        // otherwise to member 0. Other battle types ignore the index and take the friend avatar or
        // member 0. chara_id still stores in_chara_id either way.
        if (battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
        {
            if (in_chara_id < user_data.party_speed_run [user_data.select_party_id].member_id.Count) {
                character_id = user_data.party_speed_run [user_data.select_party_id].member_id [in_chara_id];
            } else if (user_data.friend_data.reader_avatar_data.character_id > 0) {
                character_id = user_data.friend_data.reader_avatar_data.character_id;
            } else {
                character_id = user_data.party_speed_run [user_data.select_party_id].member_id [0];
            }
        }
		else
		{
			if (user_data.friend_data.reader_avatar_data.character_id > 0)
			{
				character_id = user_data.friend_data.reader_avatar_data.character_id;
			}
			else
			{
				character_id = user_data.party_speed_run [user_data.select_party_id].member_id [0];
			}
        }


        AvatarParam avatar_data = null;
        // With avatars disabled, the look comes from the costume instance equipped on the chosen
        // character, resolved through the costume-set dictionary. Otherwise the code uses a Clone
        // of the user's stored avatar data for that character.
        if (!user_data.avatar_enable)
        {
            DataSystem data_system = GameSystem.instance.data_system;
            long instance_costume = user_data.get_character_data(character_id).instance_costume_id;
            UserEquipParam cos_equip_param = user_data.get_costume_instance_data(instance_costume);
            avatar_data = data_system.dictionary_data_system.GetCostumesetDictionary(cos_equip_param.id).GetAvatarParam();
        }
        else
        {
            avatar_data = user_data.get_avatar_data(character_id).Clone();
        }

        // The manager's own loader runs as a separate coroutine, and this loop polls its is_load
        // once per frame until it reports done.
        StartCoroutine(resources_manager_.loadCoroutine(avatar_data, CharacterResourcesManager.ControlType.Normal, null));

        while (true)
        {
            if (resources_manager_.is_load)
            {
                break;
            }
            yield return null;
        }

        resources_manager_.CharacterInitialize(CharacterResourcesManager.ControlType.Normal, true, false);

        GameObject chara = resources_manager_.body_tf.gameObject;
        Utility.SetLayerAllChildren(chara.transform, LayerMask.NameToLayer("Screen"));
        // The body goes onto the "Screen" layer with all its children and is turned 180 degrees
        // around Y.
        chara.transform.localEulerAngles = new Vector3(0f, 180f, 0f);

        motion_ctrl_ = resources_manager_.motion_control as MotionControl;
        // The back-reference lets MotionControl reach this ModelControl.
        motion_ctrl_.ctrl = this;

        Animator anim = resources_manager_.animator;

        // A body controller supplied by the manager replaces the serialized default. The animator
        // then receives a new instance made by Object.Instantiate, not the asset itself.
        if (resources_manager_.body_ctrl_ != null)
        {
            anim_ctrl_ = resources_manager_.body_ctrl_;
        }

        anim.runtimeAnimatorController = Object.Instantiate(anim_ctrl_) as RuntimeAnimatorController;

        resources_manager_.SetEmotionalIconBillbordTarget(in_target);

        // is_load turns true one frame before motion_ctrl_.Init sets playback speed to 1.2. A
        // caller that acts on the same frame sees the speed that was set before Init.
        is_load_ = true;

        yield return null;

        motion_ctrl_.Init();

    }

    /// <summary>
    /// This despawns the character through the manager, hides the motion object and empties the
    /// coroutine slot. A later load makes the model usable again.
    /// </summary>
    public void Destroy()
	{
		resources_manager_.CharacterDespawn();
		motion_ctrl_.gameObject.SetActive(false);
        enumerator_ = null;
    }

	public void load(Transform in_target,Transform in_light_anchor,GameObject in_root,Vector3 in_pos,Vector3 in_scl,int in_number,int in_chara_id,bool is_download)
	{
        StartCoroutine(loadCoroutine(in_target, in_light_anchor, in_root, in_pos, in_scl, in_number,in_chara_id, is_download));

	}

	/// <summary>
	/// Run resets playback speed to 1.0, while Init sets it to 1.2.
	/// </summary>
	public void Run()
	{
		motion_ctrl_.Run();
	}

	public void SetMoiton(string in_motion_name,int in_fade,float in_speed,int in_rand)
	{
		// A zero in_rand cross-fades to the named motion, and any other value asks for a random
		// variant of it.
		if (in_rand == 0){
			motion_ctrl_.PlayCrossFade(in_motion_name,in_fade,in_speed);
		} else {
			motion_ctrl_.PlayCrossFadeRandom(in_motion_name, in_speed);
		}
	}
	
	/// <summary>
	/// Maps expression names to face motion ids, with eyes in the 100s, eyebrows in the 200s and
	/// mouth in the 300s. Some names share one id, such as eye_idle and eye_normal at 100, and
	/// mouth_idle and mouth_normal_close at 300.
	/// </summary>
	Dictionary<string,int> face_anime_dictionary = new Dictionary<string, int>() {
		{"eye_idle"			,100},
		{"eye_normal"		,100},
		{"eye_shock"		,110},
		{"eye_sad"			,107},
		{"eye_angry"		,105},
		{"eye_smile"		,104},
		{"eye_half"			,111},
		{"eye_close0"		,102},
		
		{"eyebrow_idle"		,200},
		{"eyebrow_normal"	,200},
		{"eyebrow_shock"	,210},
		{"eyebrow_sad"		,207},
		{"eyebrow_angry"	,205},
		{"eyebrow_smile"	,204},
		
		{"mouth_idle"		,300},
		{"mouth_normal"		,301},
		{"mouth_normal_close",300},
		{"mouth_shock"		,310},
		{"mouth_sad"		,307},
		{"mouth_angry"		,305},
		{"mouth_smile"		,304},
	};

	//指定 顔
	public void SetFaceMoiton(string in_motion_name,int in_fade,float in_speed)
	{
		if (face_anime_dictionary.ContainsKey (in_motion_name)) {
			motion_ctrl_.Face (face_anime_dictionary [in_motion_name], in_fade, in_speed);
		} else {
			int id = 100;
			// Unknown names are tried as raw ids. For example "104" plays face 104, while a
			// non-numeric unknown name plays nothing.
			if (int.TryParse(in_motion_name, out id)) {
				motion_ctrl_.Face (id, in_fade, in_speed);
			}
		}
	}
	
	public UnityEngine.Transform face_tf
	{
		get {
			return resources_manager_.face_tf;
		}
	}

	public void SetFaceCheekPower(float in_power)
	{
		resources_manager_.SetFaceCheekPower(in_power);
	}

	public bool is_talk
	{
		get
		{
			return motion_ctrl_.is_talk;
		}
	}


	//指定 キャラ移動

	private System.Collections.IEnumerator moveModelCoroutine(Vector3 in_speed,float in_time,float in_swing)
	{
		
		while (true) {
			
			// The offset is applied per frame and scaled by timeScale, not deltaTime. For example,
			// speed (0,0,0.1) with in_time 0.5 at 30 fps takes 16 steps before in_time goes below
			// 0, which moves the model about 1.6 units. At least one step always happens, even
			// when in_time is 0.
			this.transform.localPosition += in_speed * Time.timeScale;
			in_time -= Time.deltaTime;
			
			if (in_time < 0f) {
				break;
			}
			yield return null;
		}
	}

	private System.Collections.IEnumerator moveRotModelCoroutine(Vector3 in_speed,float in_time)
	{
        while (true) {
			
			// This works like the position version but adds to world Euler angles each frame.
			this.transform.eulerAngles += in_speed * Time.timeScale;
			in_time -= Time.deltaTime;
			
			if (in_time < 0f) {
				break;
			}
			yield return null;
        }
	}
	
	public void SetCharaMove(Vector3 in_speed,float in_time,float in_swing)
	{
        if (enumerator_ != null)
        {
            // Stops any coroutine already running so it does not keep moving alongside the new one.
            StopCoroutine(enumerator_);
            enumerator_ = null;
        }

        enumerator_ = moveModelCoroutine(in_speed, in_time, in_swing);
        StartCoroutine(enumerator_);
	}

	public void SetCharaMoveRot(Vector3 in_speed,float in_time)
	{
        if (enumerator_ != null)
        {
            StopCoroutine(enumerator_);
            enumerator_ = null;
        }

        enumerator_ = moveRotModelCoroutine(in_speed, in_time);
        StartCoroutine(enumerator_);
    }

	private System.Collections.IEnumerator posTargetCoroutine(Vector3 in_pos,float in_time,float in_swing,bool is_rotation = true)
	{

		// The model moves along a straight line from its start position to in_pos, with a sideways
		// offset added.
		Vector3 org = new Vector3 (this.transform.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z);
		
		Vector3 speed = new Vector3 (in_pos.x - this.transform.localPosition.x, in_pos.y - this.transform.localPosition.y, in_pos.z - this.transform.localPosition.z);

		Vector3 azimuth = speed.normalized;

		// The offset vector is built from the normalized direction's z, y and x components and
		// scaled by in_swing. Multiplied by sin(now·180°), it is 0 at the start and end and
		// reaches its full size at the halfway point (now 0.5 gives sin 90° = 1).
		Vector3 swing = new Vector3(azimuth.z,speed.normalized.y,speed.normalized.x);	//左右の揺れ

		swing *= in_swing;

		float time = in_time;
		
		Vector3 befor = new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.z);

		while (true)
		{
			time -= Time.deltaTime;

			// The time check runs before the division below, so an in_time of 0 or less snaps
			// straight to in_pos on the first frame.
			if (time < 0f)
			{
				this.transform.localPosition = in_pos;
				break;
			}

			// now rises from 0 to 1 over in_time. For example, with in_time 2 and 0.5 left, now is
			// 0.75.
			float now = 1f - (time / in_time);
	
			float sin = Mathf.Sin(Mathf.Deg2Rad * (now * 180f));

			Vector3 interval = swing * sin;

			this.transform.localPosition = org + speed * now + interval;

			// With rotation on, the model faces along its world-space displacement since the
			// previous frame, which includes the swing offset.
			Vector3 vec = this.transform.position - befor;

			befor = new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.z);

			if (is_rotation) {
				this.transform.rotation = Quaternion.LookRotation (vec);
			}
            
			yield return null;
		}
		
	}

	//方位角を求める
	public float GetAimAngle(Vector3 p1 ,Vector3 p2)
	{
		// The result is the angle on the XZ plane, measured from +X toward +Z in degrees in (-180,
		// 180]. For example, p1 at the origin and p2 at (0,0,1) gives 90.
		var dx = p2.x - p1.x;
		var dy = p2.z - p1.z;
		
		var rad = Mathf.Atan2(dy, dx);
		return rad * Mathf.Rad2Deg;
	}

	private System.Collections.IEnumerator rotTargetCoroutine(Vector3 in_rot,float in_time)
	{
		Vector3 org = new Vector3 (this.transform.eulerAngles.x, this.transform.eulerAngles.y, this.transform.eulerAngles.z);


		// The start angles are brought into the range [0, 360] so that the difference below stays
		// small.
		org.x = org.x % 360.0f;
		org.y = org.y % 360.0f;
		org.z = org.z % 360.0f;

		org.x = (org.x >= 0.0f)?org.x:org.x + 360.0f;
		org.y = (org.y >= 0.0f)?org.y:org.y + 360.0f;
		org.z = (org.z >= 0.0f)?org.z:org.z + 360.0f;


		org.x = (org.x <= 360.0f)?org.x:org.x - 360.0f;
		org.y = (org.y <= 360.0f)?org.y:org.y - 360.0f;
		org.z = (org.z <= 360.0f)?org.z:org.z - 360.0f;




		// Each axis difference is wrapped into [-180, 180] so the rotation takes the shorter way
		// round. For example, going from 350 to 10 gives -340, which wraps to +20.
		Vector3 speed = new Vector3 (in_rot.x - org.x, in_rot.y - org.y, in_rot.z - org.z);

		speed.x = speed.x % 360.0f;
		speed.y = speed.y % 360.0f;
		speed.z = speed.z % 360.0f;


		speed.x = (speed.x <= 180.0f)?speed.x:speed.x - 360.0f;
		speed.y = (speed.y <= 180.0f)?speed.y:speed.y - 360.0f;
		speed.z = (speed.z <= 180.0f)?speed.z:speed.z - 360.0f;



		speed.x = (speed.x >= -180.0f)?speed.x:speed.x + 360.0f;
		speed.y = (speed.y >= -180.0f)?speed.y:speed.y + 360.0f;
		speed.z = (speed.z >= -180.0f)?speed.z:speed.z + 360.0f;



		float time = in_time;

		while (true)
		{
			// The first frame sets the start angles (now 0), and each later frame interpolates and
			// wraps into [0, 360]. When time runs out, the model snaps exactly to in_rot.
			Vector3 move = org + (speed * (1f - (time / in_time)));

			move.x = move.x % 360.0f;
			move.y = move.y % 360.0f;
			move.z = move.z % 360.0f;
			
			move.x = (move.x >= 0.0f)?move.x:move.x + 360.0f;
			move.y = (move.y >= 0.0f)?move.y:move.y + 360.0f;
			move.z = (move.z >= 0.0f)?move.z:move.z + 360.0f;
			
			
			move.x = (move.x <= 360.0f)?move.x:move.x - 360.0f;
			move.y = (move.y <= 360.0f)?move.y:move.y - 360.0f;
			move.z = (move.z <= 360.0f)?move.z:move.z - 360.0f;

			this.transform.eulerAngles = move;
			
			time -= Time.deltaTime;
			
			if (time < 0f)
			{
				this.transform.eulerAngles = in_rot;
				break;
			}
			
			yield return null;
		}
		
	}

    /// <summary>
    /// This is the single slot shared by every move and rotate coroutine, and StopPlayCoroutine and
    /// Destroy also clear it.
    /// </summary>
    System.Collections.IEnumerator enumerator_;

	CharacterResourcesManager resources_manager_;

	/// <summary>
	/// This is the default animator controller, used only when the resources manager supplies no
	/// body controller.
	/// </summary>
	[SerializeField] RuntimeAnimatorController anim_ctrl_;

    /// <summary>
    /// Like the other starters, this stops any earlier movement coroutine before starting the
    /// new one.
    /// </summary>
    public void SetCharaPosTarget (Vector3 in_pos,float in_time,float in_swing)
	{

        if (enumerator_ != null)
        {
            StopCoroutine(enumerator_);
            enumerator_ = null;
        }

        enumerator_ = posTargetCoroutine(in_pos, in_time, in_swing, true);
        StartCoroutine(enumerator_);
    }

	/// <summary>
	/// This overload lets the caller turn off facing the direction of travel.
	/// </summary>
	public void SetCharaPosTarget (Vector3 in_pos,float in_time,float in_swing,bool is_rotation)
	{
        if (enumerator_ != null)
        {
            StopCoroutine(enumerator_);
            enumerator_ = null;
        }

        enumerator_ = posTargetCoroutine(in_pos, in_time, in_swing, is_rotation);
        StartCoroutine(enumerator_);
    }

	public void SetCharaRotTarget(Vector3 in_rot,float in_time)
	{
        if (enumerator_ != null)
        {
            StopCoroutine(enumerator_);
            enumerator_ = null;
        }

        enumerator_ = rotTargetCoroutine(in_rot, in_time);
        StartCoroutine(enumerator_);
    }

	//指定 キャラ目線
	public void SetCharaEyeLook(Vector3 in_chara_pos)
	{
		// The eye, head and icon calls go straight to the resources manager, so they need it set
		// by load or by the setter.
		resources_manager_.EyeLook(in_chara_pos);
	}

	public void SetCharaEyeLook(Transform in_target)
	{
		resources_manager_.EyeLook(in_target);
	}

	public void SetCharaEyeLookAngle(float angle)
	{
		resources_manager_.EyeLookAngle(angle);
	}

	//指定 キャラヘッド
	public void SetCharaLook(Vector3 in_chara_pos)
	{
		resources_manager_.HeadLook(in_chara_pos);
	}

	public void SetCharaLook(Transform in_target)
	{
		resources_manager_.HeadLook(in_target);
	}

	public void SetCharaLookAngle(float angle)
	{
		resources_manager_.HeadLookAngle(angle);
	}

	//感情アイコン表示
	public void SetCharaIconOn(int in_icon_type)
	{
		resources_manager_.SetCharaIconOn(in_icon_type);
	}

	public void SetCharaIconOff(int in_icon_type)
	{
		resources_manager_.SetCharaIconOff(in_icon_type);
	}

	public void SetCharaIconTime(int in_icon_type,float in_time)
	{
		resources_manager_.SetCharaIconTime(in_icon_type,in_time);
	}

	/// <summary>
	/// Cancels the current move or rotation, leaving the transform wherever that coroutine last put
	/// it.
	/// </summary>
	public void StopPlayCoroutine()
	{
		if (enumerator_ != null)
		{
			StopCoroutine (enumerator_);
			enumerator_ = null;
		}
	}
	

	public bool is_load
	{
		get {
			return is_load_;
		}
	}

	public int num
	{
		get {
			return num_;
		}
	}

	public int PlayMouthId
	{
		get {
			return motion_ctrl_.pre_play_mauth_id;
		}
	}

	/// <summary>
	/// A manager injected here is reused by loadCoroutine instead of a new component being added.
	/// </summary>
	public CharacterResourcesManager resources_manager 
	{ 
		set { resources_manager_ = value; }
	}
}
