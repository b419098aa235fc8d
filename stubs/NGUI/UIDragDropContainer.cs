// Stand-in for the NGUI toolkit: UIDragDropContainer, a surface that dragged items are dropped into.
using UnityEngine;

public class UIDragDropContainer : MonoBehaviour
{
}
