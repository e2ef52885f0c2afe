/*
 * Counts the people killed; Awake makes the latest woken instance reachable as inst.
 */
using UnityEngine;

/// <summary>
/// Achievements counters.
/// </summary>
public class Dostizhenia : MonoBehaviour
{
    public static Dostizhenia inst;

    public int KilledPeople;

    void Awake()
    {
        inst = this;
    }
}
