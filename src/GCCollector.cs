/// <summary>
/// Frees the managed memory the previous scene left behind.
/// </summary>
public static class GCCollector
{
    public static void GCCollect()
    {
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
    }
}
