/*
 * Narrows a list of costume equipment to the items whose costume dictionary entry names a selected
 * character. Start spawns a clear-filter button plus one icon per owned character into the scroll
 * list. Tapping an icon makes character_id_ hold just that character, while tapping the clear
 * button refills it with every owned character's ID, and both then call UpDateList. RunFilter
 * rebuilds filter_list_ from the list it is given, keeping items whose character is in
 * character_id_. Clear, called at the end of Start, fills character_id_ from the full character
 * dictionary rather than only from owned characters.
 */
using UnityEngine;

using System.Collections.Generic;

public class MenuCostumeFilterPopup : MenuFilterPopup
{
    PoolSystem      pool_;
    [SerializeField]
    private UIScrollView scrool_view_;
    [SerializeField]
    private Transform   icon_prefab_;             //ボタン用プレハブ
    [SerializeField]
    private Transform   icon_parent_;             //ボタン作る場所
    [SerializeField]
    protected   Transform filter_clear_icon_prefab_;
    [SerializeField]
    protected   ScrollList  scroll_list_;            //SSレーンリスト

    List< int >         character_id_   = new List< int >();          // 装備可能キャラクターのIDリスト.
    List< UserEquipParam>  character_list_      = new List< UserEquipParam>();          // 専用武器のリスト.
    protected   MenuSelectUnit          filter_clear_icon_;      // 属性フィルタリングをクリアするボタン.
    protected   List< MenuIconBase >    icon_list_      = new List< MenuIconBase >();

    public void Start()
    {
        // On the first Start icon_list_ is empty, so Reset does not touch pool_ before it is
        // assigned on the next line.
        Reset();
        pool_ = GameSystem.instance.pool_system;
        foreach ( MenuIconBase icon in icon_list_ )
        {
            icon.gameObject.SetActive( false );
        }
        // i indexes the icon just added, which holds only because Reset emptied icon_list_.
        int i = 0;

        Transform obj;

        obj = pool_.Spawn( "Menu", filter_clear_icon_prefab_, Vector3.zero, default( Quaternion ), icon_parent_ );
        scroll_list_.SetList( obj );
        filter_clear_icon_ = obj.GetComponent< MenuSelectUnit >();
        filter_clear_icon_.SetCallBack( ClearFilter );

        foreach( UserCharacterParam param in GameSystem.instance.data_system.user_param.character_param )
        {
            obj = pool_.Spawn("Menu", icon_prefab_, Vector3.zero, default( Quaternion ), icon_parent_ );
            obj.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
            icon_list_.Add( obj.GetComponent< MenuIconBase >() );
            scroll_list_.SetList( obj );
            
            icon_list_[ i ].InitIcon( param.character_id, 0 );
            icon_list_[ i ].SetEquip();
            icon_list_[ i ].SetButtonState( ButtonState.Popup );
            icon_list_[ i ].gameObject.SetActive( true );
            icon_list_[ i ].select_unit_.SetCallBack( CallBack );
            icon_list_[i].SetBoxColliderEnabled(true);

            // Selection markers start hidden, and UpDateSelect(-1) below leaves only the clear
            // button marked.
            icon_list_[ i ].select_unit_.SetActive( false );
            ++i;
        }
        scroll_list_.AlignmentList();
        scroll_list_.Reset();
        scrool_view_.ResetPosition();
        UpDateSelect(-1);
        Clear();
    }

    public void Reset()
    {
        foreach ( MenuIconBase icon in icon_list_ )
        {
            icon.transform.parent = transform;
            pool_.Despawn( "Menu", icon.transform);
        }
        icon_list_.Clear();
    }

    public void UpDateSelect( int id )
    {
        // The foreach casts every icon to MenuCharacterIcon and throws if one is of another type.
        // Only the icon whose chara_data.id equals id is marked, and -1 matches none of them.
        foreach ( MenuCharacterIcon icon in icon_list_ )
        {
            icon.select_unit_.SetActive( false );

            if ( icon.chara_data.id == id ){
                icon.select_unit_.SetActive( true );
            }
        }

        if ( id == -1 ){
            filter_clear_icon_.SetActive( true );
            return;
        }
        filter_clear_icon_.SetActive( false );
    }

    public void CallBack( MenuSelectUnit tap_unit )
    {
        //タッチしたユニットのID取得
        //フィルターかける
        int id = tap_unit.gameObject.GetComponent<MenuCharacterIcon>().chara_data.id;
        character_id_.Clear();
        character_id_.Add( id );
        filter_clear_icon_.SetActive( false );
		UpDateSelect( id );
        UpDateList();
    }

    public void ClearFilter( MenuSelectUnit tap_unit )
    {
        // Init refills the IDs from owned characters only, unlike Clear, which uses every
        // dictionary character.
        Init();
        filter_clear_icon_.SetActive( true );
		UpDateSelect( -1 );
        UpDateList();
    }

    public override List<UserEquipParam> RunFilter(List<UserEquipParam> in_list)
    {
        // default_list_ keeps the input so SetAttributeFilter can scan it.
        default_list_ = in_list;
        filter_list_.Clear();
        character_list_.Clear();
        
        foreach ( int id in character_id_ )
        {
            SetAttributeFilter( id );
        }

        // Example: with IDs {3, 5} and costumes A (character 3), B (character 5) and C (character
        // 7), the result is A then B. Results follow ID order first, then input order.
        foreach ( UserEquipParam param in character_list_ )
        {
            if ( filter_list_.Contains( param ) == false )
                filter_list_.Add( param );
        }

        return filter_list_;
    }

    public void SetAttributeFilter( int id )
    {
        DictionaryDataSystem dds = GameSystem.instance.data_system.dictionary_data_system;
        foreach ( UserEquipParam param in default_list_ )
        {
            DictionaryCostume dictionary = dds.GetCostumeDictionary( param.id );
            // Each item is looked up in the costume dictionary once per ID, and an item is added
            // only if it is not already present.
            if ( dictionary.character_id_ == id )
            {
                if ( character_list_.Contains( param ) == false )
                    character_list_.Add( param );
            }
        }
    }

    public void Clear()
    {
        character_id_.Clear();
        DictionaryDataSystem dds = GameSystem.instance.data_system.dictionary_data_system;
        for ( int i = 0; i < dds.GetCharacterDictionaryDataNum(); ++i )
        {
            character_id_.Add(dds.GetCharacterDictionaryData( i ).id );
        }

        foreach ( MenuIconBase icon in icon_list_ )
        {
            icon.select_unit_.SetActive( false );
        }
        filter_clear_icon_.SetActive( true );
    }

    public void Init()
    {
        character_id_.Clear();
        foreach ( UserCharacterParam character in GameSystem.instance.data_system.user_param.character_param )
        {
            character_id_.Add( character.character_id );
        }
    }
}
