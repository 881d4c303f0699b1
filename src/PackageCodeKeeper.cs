/// <summary>
/// Remembers the alias of the package opened last, across scene loads.
/// </summary>
public static class PackageCodeKeeper
{
    public static string LastPackageCode = string.Empty;
}
