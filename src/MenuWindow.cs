/*
 * Lays out a window frame built from separate pieces according to scale_. The centre and the top
 * and bottom edges are stretched by scale_, and the edge, side and corner pieces are moved to
 * ±scale_ around the centre. Because of ExecuteInEditMode, Start also runs in the editor. Example:
 * scale_ (100, 50) gives the centre a localScale of (100, 50), puts the top-right corner at (100,
 * 50) and the bottom-left corner at (-100, -50). The optional top and bottom transforms copy the
 * top and bottom edge positions.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MenuWindow : MonoBehaviour
{
    [SerializeField]
    private Transform top;

    [SerializeField]
    private Transform bottom;

    [SerializeField]
    private Transform window_top_;

    [SerializeField]
    private Transform window_top_right;

    [SerializeField]
    private Transform window_top_left;

    [SerializeField]
    private Transform window_bottom_;

    [SerializeField]
    private Transform window_bottom_right;

    [SerializeField]
    private Transform window_bottom_left;

    [SerializeField]
    private Transform window_inner_;

    [SerializeField]
    private Transform window_inner_right;

    [SerializeField]
    private Transform window_inner_left;

    /// <summary>
    /// Serves both as the localScale for stretched pieces and as the ± offset for edge and corner
    /// positions.
    /// </summary>
    public Vector2 scale_ = new Vector2();

    /// <summary>
    /// Each assignment copies the current transform values and overwrites only the x and/or y that
    /// depend on scale_, so z and unrelated axes are kept.
    /// </summary>
    public void EditorReposition()
    {
        //拡大サイズを調整
        window_inner_.localScale = new Vector3(scale_.x, scale_.y, window_inner_.localScale.z);
        window_inner_right.localScale = new Vector3(window_inner_right.localScale.x, scale_.y, window_inner_right.localScale.z);
        window_inner_left.localScale = new Vector3(window_inner_left.localScale.x, scale_.y, window_inner_left.localScale.z);

        window_bottom_.localScale = new Vector3(scale_.x, window_bottom_.localScale.y, window_bottom_.localScale.z);
        window_top_.localScale = new Vector3(scale_.x, window_top_.localScale.y, window_top_.localScale.z);

        Vector3 scale;
        //window_top_ の位置を更新
        scale = new Vector3();
        {
            scale = window_top_.localPosition;
            scale.y = scale_.y;
            window_top_.localPosition = scale;
            // top and bottom are optional; when either is unassigned, that copy is skipped.
            if (null != top)
            {
                top.localPosition = scale;
            }
        }

        scale = window_top_right.localPosition;
        scale.x = scale_.x;
        scale.y = scale_.y;
        window_top_right.localPosition = scale;

        scale = window_top_left.localPosition;
        scale.x = -scale_.x;
        scale.y = scale_.y;
        window_top_left.localPosition = scale;


        //window_bottom_ の位置を更新
        scale = new Vector3();
        {
            scale = window_bottom_.localPosition;
            scale.y = -scale_.y;
            window_bottom_.localPosition = scale;
            if (null != bottom)
            {
                bottom.localPosition = scale;
            }
        }

        scale = window_bottom_right.localPosition;
        scale.x = scale_.x;
        scale.y = -scale_.y;
        window_bottom_right.localPosition = scale;

        scale = window_bottom_left.localPosition;
        scale.x = -scale_.x;
        scale.y = -scale_.y;
        window_bottom_left.localPosition = scale;


        // The side pieces of the inner row move only horizontally; their y position is left as is.
        scale = window_inner_right.localPosition;
        scale.x = scale_.x;
        window_inner_right.localPosition = scale;

        scale = window_inner_left.localPosition;
        scale.x = -scale_.x;
        window_inner_left.localPosition = scale;
    }

    // Use this for initialization
    void Start()
    {
        EditorReposition();
    }
}
