/// <summary>
/// One static feedback flag, shared by all code.
/// </summary>
public static class PhysicalButton
{
    public static bool feedback;
}
