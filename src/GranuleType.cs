/// <summary>
/// What a GranuleUI bar shows: ammo (AR) or health (HP).
/// </summary>
public enum GranuleType
{
    AR,
    HP
}
