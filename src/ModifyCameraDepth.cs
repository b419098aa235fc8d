/*
 * Gives a list of cameras consecutive depths starting at base_depth, applied in Awake and again on
 * every set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カメラのdepthを全体的に操作できる.
/// 階層用に用意した.
/// </summary>
public class ModifyCameraDepth : MonoBehaviour
{
    [SerializeField]
    int base_depth_;

    [SerializeField]
    List<Camera> mod_target_cameras_;


    public int base_depth
    {
        get { return base_depth_; }
        set
        {
            base_depth_ = value;
            for (int i = 0; i < mod_target_cameras_.Count; ++i)
            {
                // For example, base 10 with three cameras gives depths 10, 11 and 12, and
                // max_depth reports 12.
                mod_target_cameras_[i].depth = value + i;
            }
            // UICamera's list is re-sorted so that its event order follows the new depths.
            UICamera.list.Sort(UICamera.CompareFunc);
        }
    }


    /// <summary>
    /// 現在のCameraのDepthの最大値. base_depth + 登録されている数 - 1
    /// </summary>
    public int max_depth
    {
        get { return base_depth_ + mod_target_cameras_.Count - 1; }
    }

    void Awake()
    {
        base_depth = base_depth_;
    }
}
