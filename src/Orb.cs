/// <summary>
/// Tells whether a carried definition is a goat: Goat or GoatBomb.
/// </summary>
public static class Orb
{
    public static bool isitGoat(string carried)
    {
        return carried == "Goat" || carried == "GoatBomb";
    }
}
