/// <summary>
/// Where in the game an ad is shown; reported to analytics.
/// </summary>
public enum AdPlaces
{
    /// <summary>
    /// Values are logged by name through ToString, so renaming one changes the event that is
    /// reported.
    /// </summary>
    TimeBooster,
    FreePlane,
    FreePlaneUpgrade,
    DamageBooster,
    Timewarp,
    AdditionalAircraft,
    Interstitial
}
