/*
 * Holds the serialized prefabs, UI anchor, background and scene object for the quest and mission
 * result screens, and exposes them through properties. The mission controllers and
 * quest_result_ctrl have setters and start unset here. MissonResultScene reads mission_result_ctrl
 * and mission_pay_ctrl from this object, so both must be assigned before its play coroutine
 * reaches them. Start registers a QuestResult tag with the shared pool system.
 */
using UnityEngine;

public class QuestResultMain : MenuMainBase {
    /// <summary>
    /// This is not serialized and is filled only through the quest_result_ctrl setter.
    /// </summary>
    private QuestResultCtrl quest_result_ctrl_;
    [SerializeField]
    private GameObject UICenter_;
    [SerializeField]
    private QuestResultCtrl prefab_quest_result_ctrl_;
    [SerializeField]
    private GameObject prefab_back_ground_;

    /// <summary>
    /// These three controllers are null until code assigns them through the matching setters.
    /// </summary>
    private MissionResultCtrl mission_result_ctrl_;
    private MissionPayCtrl mission_pay_ctrl_;
    private MissionRetryCtrl mission_retry_ctrl_;

    [SerializeField]
    private GameObject prefab_mission_result_;
    [SerializeField]
    private GameObject prefab_mission_pay_;
    [SerializeField]
    private GameObject prefab_mission_retry_;

    /// <summary>
    /// This is the scene component whose coroutine reads the controllers above.
    /// </summary>
    [SerializeField]
    private MissonResultScene misson_result_scene_;

    [SerializeField]
    private GameObject result_bg_;

    public MissionResultCtrl mission_result_ctrl
    {
        set
        {
            mission_result_ctrl_ = value;
        }
        get
        {
            return mission_result_ctrl_;
        }
    }
    public MissionPayCtrl mission_pay_ctrl
    {
        set
        {
			mission_pay_ctrl_ = value;
        }
        get
        {
			return mission_pay_ctrl_;
        }
    }
	public MissionRetryCtrl mission_retry_ctrl
	{
		set
		{
			mission_retry_ctrl_ = value;
		}
		get
		{
			return mission_retry_ctrl_;
		}
	}

    public GameObject prefab_mission_pay
    {
        get
        {
            return prefab_mission_pay_;
        }
    }

    public GameObject prefab_mission_result
    {
        get
        {
            return prefab_mission_result_;
        }
    }

    public GameObject prefab_mission_retry
    {
        get
        {
            return prefab_mission_retry_;
        }
    }

    public MissonResultScene misson_result_scene
    {
        get
        {
            return misson_result_scene_;
        }
    }

	public GameObject result_bg
	{
		get
		{
			return result_bg_;
		}
	}

	public QuestResultCtrl quest_result_ctrl
	{
		set
		{
			quest_result_ctrl_ = value;
		}

		get
		{
			return quest_result_ctrl_;
		}
	}

	public GameObject UICenter
	{
		get
		{
			return UICenter_;
		}
	}

	public QuestResultCtrl prefab_quest_result_ctrl
	{
		get
		{
			return prefab_quest_result_ctrl_;
		}
	}
	
	public GameObject prefab_back_ground
	{
		get
		{
			return prefab_back_ground_;
		}
	}

    /// <summary>
    /// This overrides the base Start without calling it, so only the pool tag registration runs
    /// here.
    /// </summary>
    protected override void Start()
    {
        GameSystem.instance.pool_system.CreateTag("QuestResult");
    }
}
