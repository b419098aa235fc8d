/*
 * Shows or hides a guide UI by playing one animation forward or in reverse, and reports it as
 * animating until that animation ends.
 */
using UnityEngine;
using Tutorial;

public class TutorialUIAnimator : MonoBehaviour, IAnimatableGuideUI
{
    [SerializeField] BaseAnimation animator_;
    Transform IAnimatableGuideUI.transform { get { return this.transform; } } //なんでかは知らんけど、UnityEngineに移動しました、エラー出るのは知ってる、は出るので明示的にキャストしてやってね。
    public void Show()
    {
        animator_.play();
    }
    public void Hide()
    {
        animator_.reverse();
    }

    public bool isAnimating
    {
        get
        {
            return !animator_.isEnd();
        }
    }
}
