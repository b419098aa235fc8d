/*
 * Shows one tips card. SetParam turns the body on and fills title, message and icon; stop hides
 * it.
 */
using UnityEngine;

public class LoadingTips : MonoBehaviour
{
    [SerializeField]
    GameObject body_ = null;
    [SerializeField]
    UILabel info_ = null;
    [SerializeField]
    UILabel message_ = null;
    [SerializeField]
    UITexture icon_tex_ = null;
    [SerializeField]
    Texture icon_tex_base_ = null;

    //	アクセサー
    //-----------------------------------
    public GameObject body          { get{ return this.body_; } }

    //	パブリック
    //-----------------------------------
    public void SetParam( TipsData.Param in_param )
    {
        this.body_.SetActive(true);
        this.info_.text = in_param.title;
        this.message_.text = in_param.message;

        if( in_param.icon_texture != null )
        {
            this.icon_tex_.mainTexture = in_param.icon_texture;
        }
        else
        {
            // An entry without an icon shows icon_tex_base_, set in the inspector, so the icon
            // slot stays visible, unlike in LoadingMemoria, which hides it.
            this.icon_tex_.mainTexture = this.icon_tex_base_;
        }
    }
    public void stop()
    {
        this.body_.SetActive(false);
    }

}
