/*
 * Marks one page of a pager: SetPageOn tints page_ white for the current page and black otherwise,
 * changing colour but not visibility.
 */
using UnityEngine;

/// <summary>
/// ページャー
/// </summary>
public class MenuGachaNewPagePlate : MenuPrefabBase
{
    /// <summary>
    /// ページオブジェクト
    /// </summary>
    [SerializeField] private UISprite page_;


    /// <summary>
    /// ページ
    /// </summary>
    public void SetPageOn(bool in_on)
    {

        Color col;

        if (in_on)
        {
            col = new Color(1f, 1f, 1f);
        }
        else
        {
            col = new Color(0f, 0f, 0f);
        }

        page_.color = col;

    }


}
