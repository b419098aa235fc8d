/*
 * Holds the asset-menu path prefix that the UIParameter CreateAssetMenu attributes share.
 */
using UnityEngine;

public class UIParamConstants
{
    public const string menu_path = "ScriptableObject/UIParameter/";
}
