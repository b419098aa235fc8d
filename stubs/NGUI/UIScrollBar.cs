// Stand-in for the NGUI toolkit: UIScrollBar, a progress bar whose value a scroll view follows and sets.
using UnityEngine;

public class UIScrollBar : UIProgressBar
{
}
