/*
 * Serializable holder for one quest flag, interruption, which is false by default.
 */
using System;
using UnityEngine;

[Serializable]
public class QuestParam
{
    public bool interruption;
}
