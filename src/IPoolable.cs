/// <summary>
/// Declares init and similiInit for poolable types to implement.
/// </summary>
public interface IPoolable
{
    void init();
    void similiInit();
}
