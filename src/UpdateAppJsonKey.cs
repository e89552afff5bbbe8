using UnityEngine;

/// <summary>
/// Field names in the update config JSON. Each value must match the key text in that JSON exactly.
/// </summary>
public class UpdateAppJsonKey : MonoBehaviour {
    public static string DATA = "data";
    public static string GAMECENTERID = "gameCenterId";
    public static string ANDROIDVERSION = "androidVersion";
    public static string ANDROIDDOWNLOADURL = "androidDownloadUrl";
    public static string IOSVERSION = "iosVersion";
    public static string IOSDOWNLOADURL = "iosDownloadUrl";
    public static string ISSHOWBLUETOOTH = "isShowBluetooth";
}
