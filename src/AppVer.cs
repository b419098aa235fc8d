/*
 * Holds a UILabel reference, set in the inspector or through the label property.
 */
using UnityEngine;

public class AppVer : MonoBehaviour
{
    [SerializeField]
    UILabel label_ = null;
    public UILabel label
    {
        set { label_ = value; }
        get { return label_; }
    }
}
