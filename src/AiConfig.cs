/*
 * Serializable AI tuning values: an optimal rate and five priority weights, each a public float
 * with a default.
 */
using System;
using UnityEngine;

[Serializable]
public class AiConfig
{
	public float optimal_rate = 1.0f;
    public float damage_priority = 1000.0f;
    public float heel_priority = 1000.0f;
    public float resurrection_priority = 600.0f;
    public float remove_condition_priority = 300.0f;
    public float wait_time_priority = 100.0f;
}
