/*
 * Base for view-mode icons: sets the UISprite by name and shows or hides the selection marker
 * object.
 */
using UnityEngine;

public class MenuViewModeIconBase : MenuIconBase
{
    [SerializeField]
    UISprite icon_;

    [SerializeField]
    private GameObject select_;

    public MenuViewModeIconBase ()
    {
    }

    protected void SetIcon(string icon_name)
    {
        icon_.spriteName = icon_name;
    }

    public void SetIconActive(bool active)
    {
        select_.SetActive (active);
    }
}
