using UnityEngine;

/// <summary>
/// The Loading scene's main object, which its state controller refers to; the loading states take nothing from it.
/// </summary>
public class LoadingMain : MonoBehaviour
{
}
