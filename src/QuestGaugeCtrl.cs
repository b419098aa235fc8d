/*
 * Builds and updates a row of wave markers for a quest. load starts a coroutine that spawns one
 * QuestWaveObj from the "Quest" pool for each middle entry of the quest data, styles it by the
 * entry's type, and centres the row under wave_root_. is_load turns true when the row is built.
 * Update moves the player highlight whenever wave_count changes. end despawns every marker and
 * raises is_end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestGaugeCtrl : MonoBehaviour
{
    private bool is_load_ = false;
    private bool is_end_ = false;

    private int wave_count_ = 0;
    /// <summary>
    /// Starts at -1, so the first Update after wave_count gets a non-negative value always draws
    /// the highlight.
    /// </summary>
    private int wave_count_old_ = -1;
    private int wave_max_ = 0;

    [SerializeField]
    private GameObject body_;
    [SerializeField]
    private GameObject wave_root_;
    [SerializeField]
    private GameObject icon_root_;
    [SerializeField]
    private GameObject wave_count_root_;

    [SerializeField]
    private UILabel wave_count_num_label_;
    [SerializeField]
    private UILabel wave_count_max_label_;

    [SerializeField]
    public QuestWaveObj prefab_quest_wave_;

    private List<QuestWaveObj> wave_list_ = new List<QuestWaveObj>();

    public bool is_load
    {
        get{ return is_load_; }
    }
    public bool is_end
    {
        get{ return is_end_; }
    }

    public int wave_count
    {
        get{ return wave_count_; }
        set{ wave_count_ = value; }
    }
    public int wave_max
    {
        get{ return wave_max_; }
    }
    public GameObject wave_root
    {
        get{ return wave_root_; }
    }
    public GameObject icon_root
    {
        get{ return icon_root_; }
    }
    public GameObject wave_count_root
    {
        get{ return wave_count_root_; }
    }
    public UILabel wave_count_num_label
    {
        get{ return wave_count_num_label_; }
    }
    public UILabel wave_count_max_label
    {
        get{ return wave_count_max_label_; }
    }

    // Use this for initialization
    void Start ()
    {
        GameSystem system = GameSystem.instance;
        // The starting wave is read from the quest data system, not from the gauge itself.
        wave_count = system.data_system.quest_data_system.quest_wave_id;

        wave_root_.transform.localPosition = new Vector3( 0.0f, -85.0f, 0.0f );
        body_.SetActive( false );
    }

    // Update is called once per frame
    void Update ()
    {
        // Runs only when the wave changes: all highlights are cleared, then exactly one is set.
        if (wave_count_old_ != wave_count_)
        {
            wave_count_old_ = wave_count_;
            foreach( QuestWaveObj wave in wave_list_ )
            {
                wave.setPlayer( false );
            }

            // wave_count is 1-based and clamped into the list. With 3 markers, wave 0 gives index
            // 0 and wave 5 gives index 2.
            int index = (wave_count_ - 1);
            if( index < 0 )
            {
                index = 0;
            }
            if( index >= wave_list_.Count )
            {
                index = (wave_list_.Count - 1);
            }
            wave_list_[index].setPlayer( true );
        }
    }

    private IEnumerator loadCoroutine( QuestData quest_data )
    {
        is_load_ = false;

        PoolSystem pool_system = GameSystem.instance.pool_system;

        // The first and last param entries get no marker. With 5 entries, markers come from
        // param[1] to param[3].
        int wave_num = (quest_data.param.Count - 2);
        float wave_x = 80.0f;

        for( int i = 0; i < wave_num; i++ )
        {
            QuestData.Param param = quest_data.param[(i + 1)];

            QuestWaveObj wave_obj = pool_system.Spawn( "Quest", prefab_quest_wave_.transform, Vector3.zero, Quaternion.identity ).GetComponent<QuestWaveObj>();

            int type = 1;
            // The last marker (i == wave_num - 1) uses type 0, which QuestWaveObj draws as "piece"
            // sprites. All the others use type 1, which it draws as "road".
            if( i == (quest_data.param.Count - 3) )
            {
                type = 0;
            }
            // Types 20 and 40 get a red base, large size and icon 2 (boss). Types 10 and 30 get a
            // blue base, large size and icon 1 (zako). Any other type gets a small marker with no
            // base or icon.
            if( (param.type_ == 20) || (param.type_ == 40) )
            {
                wave_obj.setType( type, 2, 1, 2 );
            }
            else if( (param.type_ == 10) || (param.type_ == 30) )
            {
                wave_obj.setType( type, 1, 0, 1 );
            }
            else
            {
                wave_obj.setType( type, 0, 0, 0 );
            }

            wave_obj.transform.parent = wave_root_.transform;
            // Markers are spaced 80 apart and centred on x = 0. With 3 waves, x is -80, 0 and 80.
            wave_obj.transform.localPosition = new Vector3(((float)i * wave_x) - ((((float)wave_num - 1.0f) * wave_x) / 2.0f), 0.0f, 0.0f);
            wave_obj.transform.localScale = Vector3.one;

            wave_list_.Add( wave_obj );
        }

        // All markers are spawned within one frame, so is_load_ is already true before the
        // coroutine's only yield.
        is_load_ = true;

        yield return null;
    }

    public void load( QuestData quest_data )
    {
        StartCoroutine( loadCoroutine( quest_data ) );
    }

    public void end()
    {
        is_end_ = false;

        foreach( QuestWaveObj wave in wave_list_ )
        {
            GameSystem.instance.pool_system.Despawn( "Quest", wave.gameObject.transform, 0.0f );
            wave.gameObject.SetActive( false );
        }
        wave_list_.Clear();

        is_end_ = true;
    }
}
