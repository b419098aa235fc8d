/*
 * Holds the UILabel, reached through label, that TitleCtrl fills with the user ID line.
 */
using System.Diagnostics;

using UnityEngine;
using Debug = UnityEngine.Debug;

public class UserVer : MonoBehaviour {
    [SerializeField]
    private UILabel label_;
    
    public UILabel label {
        get { return label_; }
        set { label_ = value; }
    }
}//UserVer
