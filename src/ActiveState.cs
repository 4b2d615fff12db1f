/// <summary>
/// Keys PuppetMaster's shared Puppets: each value gets its own Puppet object, created on first use.
/// </summary>
public enum ActiveState
{
    Generic,
    Interface,
    Play
}
