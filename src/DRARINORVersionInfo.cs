/// <summary>
/// As a const, this string is copied into each caller at compile time.
/// </summary>
public static class DRARINORVersionInfo
{
    /// <summary>
    /// ì²å¨ ClientVersion
    /// </summary>
    public const string CS_Version = "v1.0.3";
}
