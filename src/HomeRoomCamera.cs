/*
 * Controls the home cameras. It toggles culling layers and field of view for the character-top and
 * login bonus views, and drives an animator's in/out transitions. SetCameraIn and PlayCameraIn
 * clear camera_wait and disable the emotional camera. PlayCameraOut sets camera_out. LateUpdate
 * then waits for the animator to reach "camera_wait" before restoring both flags and re-enabling
 * that camera. is_playing combines these flags with the current state's remaining time.
 */
using UnityEngine;
using k1_sound;


/// <summary>
/// ホームのカメラ
/// カットイン中はカメラのアニメーションが再生されるのでアタッチしてるオブジェクトはオフにしない
/// </summary>
public class HomeRoomCamera : MonoBehaviour {
	[SerializeField]
	Transform[] eye_line_anchor_;
    [SerializeField]
    Camera emotional_camera_;

	public Camera main_ui_camera;
	public Camera floor_camera;
    public Camera model_camera;
	public GameObject screen_camera_obj;

    [SerializeField]
	Transform adv_anchor_transform_;
	public Transform adv_anchor_transform {
		get { return this.adv_anchor_transform_; }
	}

    [SerializeField]
	Transform login_adv_anchor_transform_;
	public Transform login_adv_anchor_transform {
		get { return this.login_adv_anchor_transform_; }
	}

    [SerializeField]
    Animator camera_animator_;
    bool camera_out=false;
    bool camera_wait=true;

	public Transform GetEyeLineAnchor(Anchor anchor)
	{
		// The enum value is shifted down by one, so an Anchor whose value is 1 reads element 0.
		return eye_line_anchor_[(int)anchor-1];
	}

    public bool CameraWait
    {
        get { return camera_wait; }
    }

    public bool is_playing{
    	get {
    		if(camera_wait== false){
    			// Returns false while camera_wait is true and true while camera_out is set.
    			// Otherwise it is true only while the current state has time left.
    			return camera_out==false?GetCameraAnimTime()>0.0f:camera_out;
    		}
    		return false;
    	}
    }

	public void SetCharaTopCamera( bool flag ){
		int character_layer = LayerMask.NameToLayer ("Character");
		if ( flag ) {
			model_camera.gameObject.SetActive(true);
			screen_camera_obj.gameObject.SetActive(true);
			// "& 31" keeps the shift within 0..31. If NameToLayer returns -1 for an unknown name,
			// the bit used is 31.
			floor_camera.cullingMask = floor_camera.cullingMask & ~(1 << (character_layer & 31));
		} else {
			model_camera.gameObject.SetActive(false);
			screen_camera_obj.gameObject.SetActive(false);
			floor_camera.cullingMask = floor_camera.cullingMask | (1 << (character_layer & 31));
		}
	}

    //ログインボーナスカメラの設定
    public void SettingLoginBonusCameraLayer(bool flag)
    {
        int ui_layer = LayerMask.NameToLayer("UISUb");
        int floor_layer = LayerMask.NameToLayer("Floor");

        if (flag)
        {
            // true adds the UI layer to the main UI camera, drops the floor from the model camera
            // and narrows both fields of view to 15. false reverses the masks and sets 42, but
            // leaves the emotional camera's enabled state alone.
            main_ui_camera.cullingMask = main_ui_camera.cullingMask | (1 << (ui_layer & 31));
            model_camera.cullingMask = model_camera.cullingMask & ~(1 << (floor_layer & 31));
            model_camera.fieldOfView = 15f;
            emotional_camera_.enabled = true;
            emotional_camera_.fieldOfView = 15f;
        }
        else
        {
            main_ui_camera.cullingMask = main_ui_camera.cullingMask & ~(1 << (ui_layer & 31));
            model_camera.cullingMask = model_camera.cullingMask | (1 << (floor_layer & 31));
            model_camera.fieldOfView = 42f;
            emotional_camera_.fieldOfView = 42f;
        }
    }
    public void SetCameraIn()
    {
        camera_wait = false;
        emotional_camera_.enabled = false;
        // Play jumps the animator straight to camera_in_wait, whereas PlayCameraIn only sets the
        // parameters and lets transitions run.
        camera_animator_.Play("camera_in_wait");
        camera_animator_.SetBool("in", true);
        camera_animator_.SetBool("out", false);
        SettingLoginBonusCameraLayer(true);
    }
    public void PlayCameraIn()
    {
        camera_wait=false;
        emotional_camera_.enabled = false;
        camera_animator_.SetBool("in", true);
        camera_animator_.SetBool("out", false);
    }
    public void PlayCameraOut()
    {
        camera_out=true;
        emotional_camera_.enabled = false;
        camera_animator_.SetBool("out", true);
        camera_animator_.SetBool("in", false);
    }

    void LateUpdate(){
        // Polled only during an out transition. Reaching "camera_wait" marks the animation as
        // finished.
        if(camera_out){
            AnimatorStateInfo state_info = camera_animator_.GetCurrentAnimatorStateInfo(0);
            if(state_info.IsName("camera_wait")){
                camera_out=false;
                camera_wait=true;
                emotional_camera_.enabled = true;
            }
        }
    }

	public float GetCameraAnimTime(bool timeLeft=true){
        float ret=0.0f;
        AnimatorStateInfo state_info = camera_animator_.GetCurrentAnimatorStateInfo(0);
        ret=state_info.length;
        if(timeLeft){
            // Remaining time is length × (1 − normalizedTime). For example, a 2 s state at 0.25
            // leaves 1.5 s. A looping state past 1 gives a negative value.
            ret-=state_info.length*state_info.normalizedTime;
        }
        return ret;
    }
}
