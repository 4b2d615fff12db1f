/// <summary>
/// Shared statics: an event Caller, and the helper and camera shaker that register themselves in
/// Awake.
/// </summary>
public static class GameMaster
{
    public static Caller caller = new Caller();
    public static GameHelper helper;
    public static CamShaker camShaker;
}
