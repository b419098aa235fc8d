/*
 * One marker in the wave gauge. setType builds sprite names from "quest_wave_" plus a size part, a
 * shape part and a colour. For example, setType(0, 2, 1, 2) gives shadow
 * "quest_wave_l_piece_gray", frame "quest_wave_l_piece_white", centre "quest_wave_l_piece_black",
 * type "quest_wave_l_color_red" and icon "quest_wave_icon_boss". setPlayer toggles the player
 * marker.
 */
using UnityEngine;

public class QuestWaveObj : MonoBehaviour
{
    [SerializeField]
    private GameObject body_;

    [SerializeField]
    private UISprite shadow_sprite_;
    [SerializeField]
    private UISprite frame_sprite_;
    [SerializeField]
    private UISprite center_sprite_;
    [SerializeField]
    private UISprite type_sprite_;
    [SerializeField]
    private UISprite icon_sprite_;
    [SerializeField]
    private UISprite player_sprite_;

    public void setType( int in_type, int in_base, int in_size, int in_icon )
    {
        string res_s  = string.Empty;
        string res_fw = string.Empty;
        string res_cb = string.Empty;
        // The type sprite name gets only the size part, never piece or road.
        string res_ts = string.Empty;

        res_s  += "quest_wave_";
        res_fw += "quest_wave_";
        res_cb += "quest_wave_";
        res_ts += "quest_wave_";

        if( in_size == 0 )
        {
            res_s  += "s_";
            res_fw += "s_";
            res_cb += "s_";
            res_ts += "s_";
        }
        else
        {
            res_s  += "l_";
            res_fw += "l_";
            res_cb += "l_";
            res_ts += "l_";
        }

        if( in_type == 0 )
        {
            res_s  += "piece_";
            res_fw += "piece_";
            res_cb += "piece_";
        }
        else
        {
            res_s  += "road_";
            res_fw += "road_";
            res_cb += "road_";
        }

        res_s  += "gray";
        res_fw += "white";
        res_cb += "black";

        // A base value other than 0, 1 or 2 leaves the type sprite unchanged.
        if( in_base == 0 )
        {
            type_sprite_.gameObject.SetActive( false );
        }
        else if( in_base == 1 )
        {
            type_sprite_.gameObject.SetActive( true );
            type_sprite_.spriteName = string.Format( "{0}color_blue", res_ts );
        }
        else if( in_base == 2 )
        {
            type_sprite_.gameObject.SetActive( true );
            type_sprite_.spriteName = string.Format( "{0}color_red", res_ts );
        }

        shadow_sprite_.spriteName = res_s;
        frame_sprite_.spriteName  = res_fw;
        center_sprite_.spriteName = res_cb;

        string[] res_i = new string[]
        {
            "quest_wave_icon_zako",
            "quest_wave_icon_boss",
        };

        if( in_icon == 0 )
        {
            icon_sprite_.gameObject.SetActive( false );
        }
        else
        {
            icon_sprite_.gameObject.SetActive( true );
            // in_icon is 1-based: 1 picks zako and 2 picks boss.
            icon_sprite_.spriteName = res_i[(in_icon - 1)];
        }

        body_.gameObject.SetActive( true );
    }

    public void setPlayer( bool in_active )
    {
        player_sprite_.gameObject.SetActive( in_active );
    }
}
