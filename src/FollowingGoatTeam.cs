/*
 * Keeps one shared team goat in a static field, created from the pool on first request and cleared
 * by deleteGoat.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
/// <summary>
/// Following goat team.
/// </summary>
public class FollowingGoatTeam : FollowingGoat {

    public static FollowingGoat inst;

    public static FollowingGoat getGoat()
    {
        if (inst == null)
        {
            GameObject go = Pooled.instantiate("GoatFollowerTeam");

            inst = go.GetComponent<FollowingGoat>();
        }

        return inst;
    }
	
	public static void switchGoat()
    {
        if (inst != null && inst.myMaster != null)
        {
            inst.myMaster.loseTheGoat0();
        }
    }

    internal static void deleteGoat()
    {
        if (inst != null)
        {
			// Unlike switchGoat, this needs myMaster to be set; clearing inst lets the next
			// getGoat create a fresh goat.
			inst.myMaster.loseTheGoat0();
			inst.myMaster = null;

            inst.pool.pool();
            inst = null;
        }
    }
}
