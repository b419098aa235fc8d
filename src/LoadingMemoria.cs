/*
 * Shows one memoria-style tips entry. SetParam turns the body on, fills title and message, and
 * shows the icon only when the entry has an icon texture; stop hides the whole body.
 */
using UnityEngine;

public class LoadingMemoria : MonoBehaviour
{

    [SerializeField]
    GameObject body_ = null;
    [SerializeField]
    UILabel info_ = null;
    [SerializeField]
    UILabel message_ = null;
    [SerializeField]
    UITexture icon_tex_ = null;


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
            this.icon_tex_.gameObject.SetActive(true);
            this.icon_tex_.mainTexture = in_param.icon_texture;
        }
        else
        {
            // There is no fallback image; without an icon the icon object is hidden.
            this.icon_tex_.gameObject.SetActive(false);
        }
    }
    public void stop()
    {
        this.body_.SetActive(false);
    }

}
