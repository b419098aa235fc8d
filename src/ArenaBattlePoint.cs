/*
 * Shows the current and maximum battle points on two labels, storing each value as it is set.
 */
using UnityEngine;

public class ArenaBattlePoint : MonoBehaviour
{
    //------------------------------------
    // Private member.
    //------------------------------------
    ArenaMain main_;
    private int bp_max;
    private int bp_now;
    [SerializeField] private UILabel text_bp_max;
    [SerializeField] private UILabel text_bp_now;

    //------------------------------------
    // Accessor.
    //------------------------------------
    private ArenaMain main
    {
        // Finds the ArenaMain object on first access and caches its component for later reads.
        get
        {
            if( main_ == null )
            {
                main_   = GameObject.Find( "ArenaMain" ).GetComponent<ArenaMain>();
            }
            return main_;
        }
    }

    //------------------------------------
    // Private method.
    //------------------------------------
    private void OnEnable()
    {
    }

    // 現在のBPを設定.
    public void SetBpNow( int in_now )
    {
        // Each setter updates only its own label, so the current and maximum values can be set in
        // either order.
        this.bp_now                   = in_now;
        text_bp_now.text              = bp_now.ToString();
    }

    // 最大値のBPを設定.
    public void SetBpMax( int in_max )
    {
        this.bp_max = in_max;
        text_bp_max.text = bp_max.ToString();
    }
}
