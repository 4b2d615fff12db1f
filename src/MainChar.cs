/*
 * A player character, with a static list all of every awoken, undestroyed one, which the ranking,
 * rumble and z-order methods walk. Its state (points, goat, effect, dash and stun flags) is plain
 * fields, and each character gets its own Team with stats, created with it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainChar : MonoBehaviour
{
    public static int numBombs;
    /// <summary>
    /// Static, so it outlives scene clears, but OnDestroy takes each destroyed character out.
    /// </summary>
    public static List<MainChar> all = new List<MainChar>();
    public int points;
    public int stolenPoints;
    public bool hasGoat;
    public bool isAI;
    public int userId;
    public int numEggs;
    public PlayerInfo myInfo = new PlayerInfo();
    public Team myTeam = new Team();
    public Seeker seeker;
    public GameObject myAura;
    public GameObject myDrill;
    public GameObject[] myClones = new GameObject[0];
    public string effect;
    public int[] rumble;
    public Dictionary<int, FollowingGoat> follows = new Dictionary<int, FollowingGoat>();
    public bool isTheOneKnocking;
    public Vector3 epicenter;
    public bool dashing;
    public bool dashing2;
    public bool stunned;

    public class Team
    {
        public PlayerStats playerStats = new PlayerStats();
    }

    public class PlayerStats
    {
        public int bombs;
        public int crosses;
        public float caughtWithBombThisExpl;
        public float caughtWithCrossThisExpl;
    }

    public class Seeker
    {
        public int numTime;
    }

    void Awake()
    {
        all.Add(this);
    }

    void OnDestroy()
    {
        all.Remove(this);
    }

    public static void rumbleAll(int first, int second, int third)
    {
        foreach (MainChar character in all)
        {
            character.rumble = new int[] { first, second, third };
        }
    }

    public void getPoints(int amount, bool stolen)
    {
        points += amount;
        if (stolen)
        {
            // Stolen points count in both totals: at 10 points, getPoints(5, true) gives 15, and
            // stolenPoints rises by 5.
            stolenPoints += amount;
        }
    }

    public int calculateAdvantage()
    {
        // Counts characters with strictly more points, so the leader and anyone tied for the lead
        // get 0; with 10 points against 12, 10 and 8, the result is 1.
        int ahead = 0;
        foreach (MainChar character in all)
        {
            if (character.points > points)
            {
                ahead++;
            }
        }
        return ahead;
    }

    public void loseTheGoat()
    {
        loseTheGoat0();
    }

    public void loseTheGoat0()
    {
        hasGoat = false;
    }

    public void AddFollow(FollowingGoat follower, int ind)
    {
        follows[ind] = follower;
    }

    public void startEffect(string type)
    {
        effect = type;
    }

    public void stopEffect(string type)
    {
        // Only the named effect is cleared, so stopping an older effect after a newer one started
        // leaves the newer one.
        if (effect == type)
        {
            effect = null;
        }
    }

    public int getMyUserId()
    {
        return userId;
    }

    public void blinkMyClones()
    {
        foreach (GameObject clone in myClones)
        {
            clone.GetComponent<BlinkingFlashInvisible>().Blink();
        }
    }

    public void interruptDashOnHit()
    {
        dashing = dashing2 = false;
    }

    public void unstun()
    {
        stunned = false;
    }

    public void stopAndComeInFront()
    {
        interruptDashOnHit();
        Vector3 pos = transform.position;
        foreach (MainChar character in all)
        {
            // Its own z is included, so the result is at least one below every character's z: z 0
            // and 5 give -1, and a second call gives -2.
            pos.z = Mathf.Min(pos.z, character.transform.position.z - 1);
        }
        transform.position = pos;
    }
}
