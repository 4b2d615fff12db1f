/*
 * Keeps game-wide state in statics: session stats, the current cameo and level info exist before
 * any FPI wakes, and Awake only records the instance. GetCarryDefinition(true) stores a random
 * entry of the cameo's carries as carried before returning it; with false it returns the stored
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

public class FPI : MonoBehaviour
{
    public static FPI instance;
    public static SessionStats sessionStats = new SessionStats();
    public static Cameo currentCameo = new Cameo();
    public static LevelInfo currentInfo = new LevelInfo();
    public bool teamsAreGood = true;

    void Awake()
    {
        instance = this;
    }

    public static string GetCarryDefinition(bool random)
    {
        if (random)
        {
            // The int Random.Range excludes its maximum, so any index from 0 to Count - 1 can come
            // out; an empty list throws here.
            currentCameo.carried = currentCameo.carries[Random.Range(0, currentCameo.carries.Count)];
        }
        return currentCameo.carried;
    }

    public void teamsAreNotGood()
    {
        teamsAreGood = false;
    }

    public class SessionStats
    {
        public string currentMode;
        public bool demoMode;
        public int sessionNumber;

        public void newSession(bool option)
        {
            sessionNumber++;
        }
    }

    public class Cameo
    {
        public bool fullyAnimated;
        public Vector3 bombMechePos;
        public List<string> carries = new List<string> { "Goat" };
        public string carried = "Goat";
    }

    public class LevelInfo
    {
        public string systemName;
    }
}
