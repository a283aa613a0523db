/// <summary>
/// Holds an achievement id that the example checks to tell an out-of-fuel ending.
/// </summary>
public static class GPGSIds
{
    public const string achievement_no_more_energy = "CgkI2pX8vJ8WEAIQAQ";
}
