/// <summary>
/// Per-player ghost flag and colour name.
/// </summary>
public class PlayerInfo
{
    public bool isGhost;
    public string color;
}
