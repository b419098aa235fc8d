/*
 * Loads and shows a single item box model with an opening effect. loadModel starts a coroutine
 * that requests the "obj_itembox_0" bundle, either by download or by local load, and waits for its
 * is_end flag. The loader calls CreateItem, which spawns the model and a hidden effect from the
 * "Quest" pool under item_root_ with the requested transform. SetItemOpen plays the open animation
 * and sound and shows the effect. The position and rotation setters move both objects together,
 * and end returns them to the pool. Start caches the GameSystem references that every later call
 * uses.
 */
using UnityEngine;
using System.Collections;

public class QuestItemCtrl : MonoBehaviour
{
    public class Argument : AssetsDataLoad.AssetsArgument
    {
        public int id = -1;
        public Vector3 pos = Vector3.zero;
        public Vector3 rot = Vector3.zero;
        public Vector3 scl = Vector3.one;
    }

    private bool is_end_ = false;
    private bool is_load_ = false;

    private GameSystem game_system_;
    private AssetsDataLoad assets_data_load_;
    private Transform item_obj_ = null;
    private Transform effect_obj_ = null;
    private Animator animator_ = null;

    [SerializeField]
    private GameObject item_root_ = null;
    [SerializeField]
    private GameObject effect_prefab_ = null;

    public bool is_end
    {
        get { return is_end_; }
    }
    public bool is_load
    {
        get { return is_load_; }
    }

    // Use this for initialization
    void Start ()
    {
        game_system_      = GameSystem.instance;
        assets_data_load_ = GameSystem.instance.assets_data_load;
    }

    private void CreateItem( AssetsDataLoad.AssetsData in_data )
    {
        // The Argument built in loadModelCoroutine travels with the asset data and is cast back
        // here to get the transform values.
        Argument argument = (in_data.argument as Argument);

        GameObject prefab = (in_data.assets as GameObject);

        item_obj_ = game_system_.pool_system.Spawn( "Quest", prefab.transform, Vector3.zero, Quaternion.identity );
        item_obj_.parent = item_root_.transform;
        item_obj_.transform.localPosition = argument.pos;
        item_obj_.transform.localEulerAngles = argument.rot;
        item_obj_.transform.localScale = argument.scl;

        Utility.FindSetShader( item_obj_.transform );
        // NameToLayer returns -1 if no layer named "Screen" is defined.
        Utility.SetLayerAll( item_obj_.transform, LayerMask.NameToLayer( "Screen" ) );

        // animator_ is assigned only here, so SetItemOpen should be called only once is_load is
        // true.
        animator_ = item_obj_.GetComponent<Animator>();

        // The effect gets the same transform as the model so the two line up. It stays hidden
        // until SetItemOpenCoroutine.
        effect_obj_ = game_system_.pool_system.Spawn( "Quest", effect_prefab_.transform, Vector3.zero, Quaternion.identity );
        effect_obj_.parent = item_root_.transform;
        effect_obj_.transform.localPosition = argument.pos;
        effect_obj_.transform.localEulerAngles = argument.rot;
        effect_obj_.transform.localScale = argument.scl;
        effect_obj_.gameObject.SetActive( false );
    }

    private IEnumerator loadModelCoroutine( int in_item_id, Vector3 in_pos, Vector3 in_rot, Vector3 in_scl, bool is_download )
    {
        is_load_ = false;

        Argument argument = new Argument();
        argument.id  = in_item_id;
        argument.pos = in_pos;
        argument.rot = in_rot;
        argument.scl = in_scl;

        // A list with one entry. The wait loops below handle any number of entries.
        AssetsDataLoad.AssetsData[] data_list = new AssetsDataLoad.AssetsData[]
        {
            new AssetsDataLoad.AssetsData()
            {
                path = "AssetBundle/quest/",
                name = "obj_itembox_0",
                is_platform = true,
                argument = argument,
                callback = CreateItem,
                is_end = false,
            },
        };

        // is_download only chooses which AssetsDataLoad coroutine fetches the asset. Both branches
        // then poll the same is_end flags.
        if( is_download )
        {
            foreach( AssetsDataLoad.AssetsData data in data_list )
            {
                StartCoroutine( assets_data_load_.downloadAsset( data ) );
            }

            // Yields one frame so the started loaders can run before the first check.
            yield return null;

            while( true )
            {
                // Assumed finished until any entry is found unfinished. The loop checks once per
                // frame until every entry reports is_end.
                bool is_end = true;

                foreach( AssetsDataLoad.AssetsData data in data_list )
                {
                    if( data.is_end == false )
                    {
                        is_end = false;
                    }
                }

                if( is_end )
                {
                    break;
                }

                yield return null;
            }
        }
        else
        {
            foreach( AssetsDataLoad.AssetsData data in data_list )
            {
                StartCoroutine( assets_data_load_.loadAsset( data ) );
            }

            yield return null;

            while( true )
            {
                bool is_end = true;

                foreach( AssetsDataLoad.AssetsData data in data_list )
                {
                    if( data.is_end == false )
                    {
                        is_end = false;
                    }
                }

                if( is_end )
                {
                    break;
                }

                yield return null;
            }
        }

        // Waits one more frame after the asset has arrived before reporting is_load.
        yield return null;

        is_load_ = true;
    }

    private IEnumerator SetItemOpenCoroutine( int in_item_id )
    {
        is_end_ = false;

        animator_.Play( "open" );

        game_system_.sound_ctrl.PlaySE( "se_qu_0001" );

        effect_obj_.gameObject.SetActive( true );

        // is_end_ becomes true one frame after the open starts. It does not wait for the animation
        // to finish.
        yield return null;

        is_end_ = true;
    }

    public void loadModel( int in_item_id, Vector3 in_pos, Vector3 in_rot, Vector3 in_scl, bool is_download )
    {
        StartCoroutine( loadModelCoroutine( in_item_id, in_pos, in_rot, in_scl, is_download ) );
    }

    public void SetItemOpen( int in_item_id )
    {
        StartCoroutine( SetItemOpenCoroutine( in_item_id ) );
    }

    public void SetItemPos( int in_item_id, Vector3 in_pos )
    {
        // Model and effect are moved together so the effect stays on the box.
        item_obj_.transform.localPosition = in_pos;
        effect_obj_.transform.localPosition = in_pos;
    }

    public void SetItemRot( int in_item_id, Vector3 in_rot )
    {
        item_obj_.transform.localEulerAngles = in_rot;
        effect_obj_.transform.localEulerAngles = in_rot;
    }

    public void end()
    {
        // The null checks let end run before any load or run twice. After despawning, the
        // references are cleared.
        if( item_obj_ != null )
        {
            game_system_.pool_system.Despawn( "Quest", item_obj_, 0.0f );
            item_obj_.gameObject.SetActive( false );
            item_obj_ = null;
        }

        if( effect_obj_ != null )
        {
            game_system_.pool_system.Despawn( "Quest", effect_obj_, 0.0f );
            effect_obj_.gameObject.SetActive( false );
            effect_obj_ = null;
        }
    }
}
