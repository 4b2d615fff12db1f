/// <summary>
/// Static player counts and a shared PlayerInfo for the computer player.
/// </summary>
public static class PlayerManager
{
    public static int numPlayers;
    public static int numHumanPlayers;
    public static PlayerInfo theCompPlayer = new PlayerInfo();
}
