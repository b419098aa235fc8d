using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestUICtrl : MonoBehaviour
{
    // flag
    private bool                is_load_;                   // ロードflag
    private bool                is_end_;

    // セットアップ用
    private BattleSpeedControl  speed_ctrl_;
    private QuestGaugeCtrl      gauge_ctrl_;

    // 公開パラメータ
    [SerializeField] private GameObject     prefab_speed_;     // スピード
    [SerializeField] private GameObject     prefab_gauge_;
    [SerializeField] private GameObject     UI_top_;
    [SerializeField] private GameObject     UI_top_right_;
    [SerializeField] private GameObject     UI_top_left_;
    [SerializeField] private GameObject     UI_center_;
    [SerializeField] private GameObject     UI_bottom_;


    // プロパティ
    public bool is_load
    {
        get{ return is_load_;}
    }

    public bool is_end
    {
        get{ return is_end_;}
    }

    public GameObject prefab_gauge
    {
        get{ return prefab_gauge_; }
    }

    public GameObject UI_top
    {
        get{ return UI_top_; }
    }

    public GameObject UI_top_right
    {
        get{ return UI_top_right_; }
    }

    public GameObject UI_top_left
    {
        get{ return UI_top_left_; }
    }

    public GameObject UI_center
    {
        get{ return UI_center_; }
    }

    public GameObject UI_bottom
    {
        get{ return UI_bottom_; }
    }

    public QuestGaugeCtrl gauge_ctrl
    {
        get{ return gauge_ctrl_; }
    }
    
    public int wave_count
    {
        set
        { 
            if( gauge_ctrl_ != null){ gauge_ctrl_.wave_count = value; }
        }
        get
        {
            int out_count = 0;
            if( gauge_ctrl_ != null){ out_count = gauge_ctrl_.wave_count;}
            return out_count;
        }
    }

    // ------------------------------------------------
    // 開始初期化
    // ------------------------------------------------
    private void DisableSpeedButton(BattleSpeedControl speed_ctrl)
    {
		//オート停止停止
		GameObject obj_auto = speed_ctrl.GetAutoPlayButtonObject();
		obj_auto.transform.GetComponent<BoxCollider>().enabled = false;
		UISprite[] sprites = obj_auto.transform.GetComponentsInChildren<UISprite>(true);
		foreach(var s in sprites){
			s.color = new Color32(100, 100, 100, 255);
		}

		//速度表示停止
		GameObject obj_speed = speed_ctrl.GetTimeToggleButtonObject();
		obj_speed.transform.GetComponent<BoxCollider>().enabled = false;
		sprites = obj_speed.transform.GetComponentsInChildren<UISprite>(true);
		foreach(var s in sprites){
			s.color = new Color32(100, 100, 100, 255);
		}
	}

    // ------------------------------------------------
    // コルーチン
    // ------------------------------------------------
    private IEnumerator loadCoroutine(QuestData quest_data)
    {
        is_load_ = false;

        GameObject obj_speed = GameSystem.instance.pool_system.Spawn( "Quest", prefab_speed_.transform, Vector3.zero, Quaternion.identity, null).gameObject;
        obj_speed.transform.parent      = UI_top_right_.transform;
        obj_speed.transform.localPosition = new Vector3(-245.0f, -50.0f, 0.0f);
        obj_speed.transform.localScale  = Vector3.one;

        Utility.SetLayerAll(obj_speed.transform, LayerMask.NameToLayer("UIScreen"));

        speed_ctrl_ = obj_speed.GetComponent<BattleSpeedControl>();
        speed_ctrl_.gameObject.SetActive( false );
        if (GameSystem.instance.tutorial_system.is_newbie_tutorial)
        {
            DisableSpeedButton(speed_ctrl_);
        }

        is_load_ = true;

        yield return null;
    }

    // ------------------------------
    // 外部インターフェース
    // ------------------------------
    public void load(QuestData quest_data)
    {
        StartCoroutine(loadCoroutine(quest_data));
    }

    // 解放処理
    public void end()
    {
        is_end_ = false;

        if (speed_ctrl_ != null)
        {
            GameSystem.instance.pool_system.Despawn( "Quest", speed_ctrl_.transform, 0.0f );
            speed_ctrl_.gameObject.SetActive( false );
            speed_ctrl_ = null;
        }

        is_end_ = true;
    }

#if true
    // ------------------------------
    // パクリ
    // ------------------------------
    public void UIopen()
    {
        speed_ctrl_.gameObject.SetActive( true );
    }

    public void UIclose()
    {
        speed_ctrl_.gameObject.SetActive( false );
    }
#endif
}
