/*
 * Serializable settings that pair a radius with score and time multipliers, both defaulting to 1.
 */
using UnityEngine;

[System.Serializable]
public class TargetBonus
{
    public float radius;
    public float multiplierScore = 1f;
    public float multiplierTime = 1f;
}
