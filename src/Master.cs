/*
 * Program-wide statics: a Caller apart from GameMaster's, an early flag, and the list of unlock
 * keys.
 */
using System.Collections.Generic;

public static class Master
{
    public static Caller caller = new Caller();
    public static bool early;
    public static Stats stats = new Stats();

    public class Stats
    {
        public ProgressionStats progressionStats = new ProgressionStats();
    }

    public class ProgressionStats
    {
        public List<string> unlockKeys = new List<string>();
    }
}
