// Stand-in for the NGUI toolkit: UIFont, a bitmap font that labels are set to (nothing is rendered).
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
