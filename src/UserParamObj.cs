/*
 * Wraps a UserParam in a ScriptableObject so it can exist as a Unity asset.
 */
using System;
using UnityEngine;

[Serializable]
public class UserParamObj : ScriptableObject
{
    public UserParam param = new UserParam();
}
