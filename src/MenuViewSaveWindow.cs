/*
 * Save window of the character view. It opens on first start and on each later enable, and shows
 * the close button only while a character is placed. It leaves by moving the owning prefab's state
 * machine to Back, Select or End.
 */
using UnityEngine;

public class MenuViewSaveWindow : WindowLikeUIBase
{
    private CharacterViewMain main_;
    [SerializeField]
    private MenuPrefabBase _meun_base;
    [SerializeField]
    private GameObject close_button_;
    /// <summary>
    /// 最初に実行された
    /// </summary>
    private bool is_open_ = false;
    protected override ButtonState state_on_completely_opened
    {
        get
        {
            return ButtonState.Window;
        }
    }

    private void Start()
    {

        Open();
        // Set after the first Open. OnEnable runs before Start the first time, so this makes it
        // open the window only on later enables.
        is_open_ = true;
    }

    private void OnEnable()
    {
        if ( is_open_ )
        {
            Open();
        }
        if ( main_ == null )
        {
            main_ = GameObject.Find( "CharacterViewMain" ).GetComponent<CharacterViewMain>();
        }
        if ( main_.change_character_.total_count_ <= 0 )
        {
            close_button_.SetActive( false );
        }
        else
        {
            close_button_.SetActive( true );
        }
    }

    public bool IsFirstTimeTranslate()
    {
        // True when the close button is hidden, which OnEnable does when no character is placed.
        if ( !close_button_.activeInHierarchy )
        {
            return true;
        }

        return false;
    }
    public override void Open()
    {
        base.Open( () => ChangeFadeCollider( false ) );
    }

    public void PushCloseButton()
    {
        Close( BackState );
    }
    private void BackState()
    {
        _meun_base.NextState( "Back" );
    }

    protected override void OnBackKey()
    {
        // back_main_ is set by the main bar's save button. When it is set, the window closes to
        // Back; otherwise the state jumps straight to End without closing.
        CharacterViewMain main = MenuMainBase.current_scene_main as CharacterViewMain;
        if ( main.back_main_ )
        {
            Close( BackState );
        }
        else
        {
            _meun_base.NextState( "End" );
        }
    }

    public void CloseWindow()
    {
        Close( SelectState );
    }
    private void SelectState()
    {
        _meun_base.NextState( "Select" );
    }
}
