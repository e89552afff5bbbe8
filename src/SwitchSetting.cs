/// <summary>
/// Vibration switches read by the games when the player is hurt. Nothing turns them off, so both
/// are on.
/// </summary>
public class SwitchSetting
{
    public static bool isOpenVibrate = true;
    public static bool isOpenBLEVibrate = true;
}
