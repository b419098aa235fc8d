/*
 * Holds a serialized list of CoroutineManager call stack records.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoroutineManagerCallStackView : MonoBehaviour
{
    [SerializeField]
    public List<CoroutineManager.CallStack> stack_list;
}
