/*
 * Stores the attached camera's starting depth in Start, so that MaskChange can drop the depth to
 * -999 to hide it and restore the stored value otherwise.
 */
using UnityEngine;

public class DebugCameraHide : MonoBehaviour
{
    public bool active = true;

    private Camera target_camera;
    private LayerMask default_mask;
    private float default_depth;

    void Start()
    {
        target_camera = GetComponent<Camera>();

        default_depth = target_camera.depth;
    }

    private void MaskChange(bool hide)
    {
        if (!hide)
        {
            target_camera.depth = default_depth;
        }
        else
        {
            target_camera.depth = -999;
        }
    }
}
