/*
 * Ties a sprite's alpha to the nearest VolumAnimation on this object or its ancestors. Start
 * subscribes OnUpdateValue to that animation's OnTween, so each tween value becomes the alpha.
 */
using UnityEngine;
public class AlphaBlinkSprite : MonoBehaviour
{
    [SerializeField]
    private UISprite sprite_;
    void OnUpdateValue(float value)
    {
        sprite_.alpha = value;
    }
	void Start ()
    {
        //VolumAnimationを探す
        GetVolumAnimationToParents(this.transform).OnTween += OnUpdateValue;
    }
    /// <summary>
    /// Checks this transform first, then recurses through each parent in turn, and returns null
    /// once the root is passed without a match.
    /// </summary>
    VolumAnimation GetVolumAnimationToParents(Transform t)
    {
        VolumAnimation anime = t.GetComponent<VolumAnimation>();
        if (anime != null)
        {
            return anime;
        }
        if (t.parent != null)
        {
            return GetVolumAnimationToParents(t.parent);
        }
        return null;
    }
}
