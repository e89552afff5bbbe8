/*
 * Static JSON field names for a game catalogue entry, covering its identity, images, per-platform
 * store and launch details, flags and version. Only the static strings matter; no instance state
 * is used.
 */
using UnityEngine;

public class GamesJsonKey : MonoBehaviour {
    public static string DATA = "data";
    public static string ISENABLED = "isEnabled";
    public static string GAMEID = "gameId";
    public static string GAMENAME = "gameName";
    public static string GAMEDETAILS = "gameDetails";
    public static string GAMEICONURL = "gameIconUrl";
    public static string GAMEMAXIMGURL = "gameMaxImgUrl";
    public static string IPHONEGAMEURLSCHEME = "iPhoneGameUrlScheme";
    public static string ANDROIDGAMEPACKAGENAME= "androidGamePackageName";
    public static string IPHONEGAMEURL = "iPhoneGameUrl";
    public static string ANDROIDGAMEURL = "androidGameUrl";
    public static string ISINNERGAME = "isInnerGame";
    public static string ISUPDATEICON = "isUpdateIcon";
    public static string GAMEVERSION = "gameVersion";
        
}
