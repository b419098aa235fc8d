/*
 * Shows a frame counter on a label; ClipStart resets it to zero and each Update advances it by
 * one.
 */
using UnityEngine;

public class AnimationClipFrameDisplay : MonoBehaviour
{
    [SerializeField]
    private UILabel Frame_Text_;
    
    private int frame_;

    public void ClipStart()
    {
        frame_ = 0;
    }
    private void Update()
    {
        Frame_Text_.text = string.Format("ClipFrame: {0}", frame_++);
    }
}
