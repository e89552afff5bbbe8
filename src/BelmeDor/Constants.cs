/*
 * Holds JSON key names for the normal and debug domain and resource URLs, plus two components: one
 * for a running game and one that bridges device and controller queries to native code.
 * GameAdapter registers itself as the current game in Start and sends Escape and R presses to
 * MainControl's scene unload and reload. GameFactory's Awake must run before any other GameFactory
 * call, because on Android every method uses the activity object that Awake stores in a static
 * field. On iOS the same calls go to functions linked into the app under "__Internal". On any
 * other platform, such as the editor, the native calls are skipped and queries return fixed
 * defaults.
 */
using UnityEngine;

/// <summary>
/// Only the static key strings are used; the class keeps no instance state.
/// </summary>
public class CfgDomainJsonKey : MonoBehaviour
{
    public static string DebugDomainURL = "debugDomainURL";
    public static string DomainURL = "domainURL";
	public static string ResourceURL = "resourceDownloadURL";
    public static string DebugResourceURL = "resourceDebugURL";
}

/// <summary>
/// The last instance whose Start runs is the one published in currentGameInstance.
/// </summary>
public class GameAdapter : MonoBehaviour
{
    /// <summary>
    /// Stays null until some GameAdapter's Start runs, and nothing here clears it when that object
    /// is destroyed.
    /// </summary>
    public static GameAdapter currentGameInstance = null;
    /// <summary>
    /// When false, Escape is ignored but R still restarts.
    /// </summary>
    public bool EscToQuit = true;

    void Start()
    {
        // Recentering happens only when a Cardboard component sits on the same GameObject.
        if (GetComponent<Cardboard>() != null)
        {
            GetComponent<Cardboard>().Recenter();
        }

        currentGameInstance = this;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && EscToQuit)
        {
            leaveGame();
        }
        // This check is separate from the Escape check, so pressing both keys in one frame runs
        // leave and then restart.
        if (Input.GetKeyDown(KeyCode.R))
        {
            restartGame();
        }
    }

    /// <summary>
    /// Both actions delegate to MainControl.sharedInstance, which must already exist when a key is
    /// pressed.
    /// </summary>
    public void leaveGame()
    {
        MainControl.sharedInstance.unloadScene();
    }

    public void restartGame()
    {
        MainControl.sharedInstance.reloadScene();
    }
}

namespace BelmeDor {
    using System.Runtime.InteropServices;
    /// <summary>
    /// Awake publishes the instance in Instance, so a later Awake replaces an earlier one.
    /// </summary>
    public class GameFactory : MonoBehaviour
    {
        /// <summary>
        /// These iOS entry points are resolved against code linked into the app and are only
        /// reached when the platform is IPhonePlayer.
        /// </summary>
        [DllImport("__Internal", EntryPoint = "getEVentC")]
        private static extern int getEVentC();

        [DllImport("__Internal", EntryPoint = "getConnstateC")]
        private static extern int getConnstateC();

        [DllImport("__Internal", EntryPoint = "getFrontAndBackPosition")]
        private static extern int getFrontAndBackPosition();

        [DllImport("__Internal", EntryPoint = "getLeftAndRightPosition")]
        private static extern int getLeftAndRightPosition();

        [DllImport("__Internal", EntryPoint = "getButton2Event")]
        private static extern int getButton2Event();

        [DllImport("__Internal", EntryPoint = "getButton3Event")]
        private static extern int getButton3Event();

        [DllImport("__Internal", EntryPoint = "getButton4Event")]
        private static extern int getButton4Event();

        [DllImport("__Internal", EntryPoint = "getVersion")]
        private static extern int getVersion();

        [DllImport("__Internal", EntryPoint = "getuuid")]
        private static extern int getuuid();

        [DllImport("__Internal", EntryPoint = "initC")]
        private static extern void initC(long time);

        [DllImport("__Internal", EntryPoint = "destoryInitC")]
        private static extern void destoryInitC();

        [DllImport("__Internal", EntryPoint = "OpenGame")]
        private static extern void OpenGame(string url, string URLSchemes);

        /// <summary>
        /// Takes three raw bytes; BLEGunVibrate is its only caller here.
        /// </summary>
        [DllImport("__Internal", EntryPoint = "WriteData")]
        private static extern void WriteData(byte Event, byte Type, byte Duration);



        /*声明一个AndroidJavaObject变量，后面与Java交互都靠他来操作*/
        static AndroidJavaObject javaObj;

        /// <summary>
        /// PlayerPrefs key that AddOpenGameInfoJson reads.
        /// </summary>
        private string OPENGAMEINFOJSON = "openGameInfoJson";

        /// <summary>
        /// Null until a GameFactory has run Awake.
        /// </summary>
        public static GameFactory Instance;
        void Awake()

        {
            
            // Instance is assigned before the Android lookup, so it is set even if the activity
            // cannot be obtained.
            Instance = this;
            /*给javaobj申请内存*/
            if (Application.platform == RuntimePlatform.Android)
            {
                // The Unity player's current activity is the object whose Java methods every
                // Android branch below calls; a null result is only logged.
                AndroidJavaClass javaclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                javaObj = javaclass.GetStatic<AndroidJavaObject>("currentActivity");
                if (javaObj == null)
                {
                    Debug.LogError("GameFactory Instance Null JavaObj!!");
                }
            }
        }

        /// <summary>
        /// Forwards the long unchanged to the Java init method or to initC, and does nothing on
        /// other platforms.
        /// </summary>
        public void init(long time)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                javaObj.Call("init", time);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer){
                initC(time);
            }
        }

        public void destoryInit()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                javaObj.Call("destoryInit");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                destoryInitC();
            }
        }

        /// <summary>
        /// Each getBle getter follows one pattern: start from a default, overwrite it with the
        /// native result on Android or iOS, then return it unchanged, so the range is whatever the
        /// native side reports.
        /// </summary>
        public int getBleFrontAndBackPosition()
        {
            int result = 0;
            if (Application.platform == RuntimePlatform.Android){
                result = javaObj.Call<int>("getFrontAndBackPosition");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer){
                result = getFrontAndBackPosition();
            }
            return result;
        }

        public int getBleLeftAndRightPosition()
        {
            int result = 0;
            if (Application.platform == RuntimePlatform.Android){
                result = javaObj.Call<int>("getLeftAndRightPosition");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer){
                result = getLeftAndRightPosition();
            }
            return result; 
        }

        public int getBleButton2Event()
        {
            int result = 0;
            if (Application.platform == RuntimePlatform.Android){
                result = javaObj.Call<int>("getButton2Event");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer){
                result = getButton2Event();
            }
            return result; 
        }

        public int getBleButton3Event()
        {
            int result = 0;
            if (Application.platform == RuntimePlatform.Android){
                result = javaObj.Call<int>("getButton3Event");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer){
                result = getButton3Event();
            }
            return result; 
        }

        public int getBleButton4Event()
        {
            int result = 0;
            if (Application.platform == RuntimePlatform.Android){
                result = javaObj.Call<int>("getButton4Event");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer){
                result = getButton4Event();
            }
            return result; 
        }

        /// <summary>
        /// The default here is 2 rather than 0, so callers on platforms other than Android and iOS
        /// see 2.
        /// </summary>
        public int getBleEvent(){
            int result = 2;
            if (Application.platform == RuntimePlatform.Android){
                result = javaObj.Call<int>("getBleEvent");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer){
                result = getEVentC();
            }
            return result;
        }


        public int getBleConnState(){
            int result = 0;
            if (Application.platform == RuntimePlatform.Android){
                result = javaObj.Call<int>("getBleConnState");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer){
                result = getConnstateC();
            }
            return result; 
        }

        /// <summary>
        /// Sends a fixed triple, Event 1, type 1 and Duration 50, to notifyBlue on Android or to
        /// WriteData on iOS.
        /// </summary>
        public void BLEGunVibrate(){
            byte Event =1;
            byte type = 1;
            byte Duration = 50;
            if (Application.platform == RuntimePlatform.Android){
                javaObj.Call("notifyBlue", Event,type,Duration);
            }else if (Application.platform == RuntimePlatform.IPhonePlayer){
                WriteData(Event, type, Duration);
            }
        }


        /// <summary>
        /// The platforms take different arguments. Android gets downUrl, package and the query
        /// string, and its Java result is returned. iOS gets appStoreUrl and startUrl with the
        /// query appended, and the method returns 0. For example, with param "id=7" and startUrl
        /// "x", iOS receives "x?id=7", while an empty param still appends a lone "?".
        /// </summary>
        public int openExternalGame(string appStoreUrl, string downUrl, string startUrl, string package, string param = "")
        {
            Debug.Log("open param "+param);
            if (Application.platform == RuntimePlatform.Android)
            {
                return javaObj.Call<int>("openExternalGame", downUrl, package, "?" + param);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                OpenGame(appStoreUrl, startUrl+"?"+ param);
            }
            return 0;
        }

        /// <summary>
        /// Download tracking exists only on Android. Elsewhere this returns -1, getDownloadStatus
        /// returns 0, and the speed and size getters return an empty string.
        /// </summary>
        public int getDownloadPercent(string package)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return javaObj.Call<int>("getDownloadPercent", package);
            }
            return -1;
        }

        public int getDownloadStatus(string package)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // The Java method name differs from this method's name.
                return javaObj.Call<int>("downloadGameStatus", package);
            }
            return 0;
        }

        public string getDownloadSpeed(string package)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return javaObj.Call<string>("getDownloadSpeed", package);
            }
            return string.Empty;

        }

        public string getDownloadSizeProgress(string package)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return javaObj.Call<string>("getDownloadSizeProgress", package);
            }
            return string.Empty;

        }

        /// <summary>
        /// Returns null, never an empty string, when nothing was passed in.
        /// </summary>
        public string getExternalAppParam()
        {
            string param = string.Empty;
            if (Application.platform == RuntimePlatform.Android)
            {
                param = javaObj.Call<string>("getExternalAppParam");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // On iOS the value is read, then cleared and saved, so a second call returns null
                // until new data is stored under passdata.
                param = PlayerPrefs.GetString("passdata", string.Empty);
                PlayerPrefs.SetString("passdata", string.Empty);
                PlayerPrefs.Save();
            }
            Debug.Log("pass data: "+param);
            if (param == string.Empty)
            {
                param = null;
            }
            return param;
        }

        /// <summary>
        /// Defaults to 1 on platforms other than Android and iOS.
        /// </summary>
        public int getAPPVersionCode()
        {
            int code = 1;
            if (Application.platform == RuntimePlatform.Android)
            {
                code = javaObj.Call<int>("getVersionCode");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                code = getVersion();
            }
            Debug.Log("VersionCode "+code);
            return code;
        }

        /// <summary>
        /// On iOS the result is true only when getuuid returns exactly 1111; other platforms give
        /// false.
        /// </summary>
        public bool isDebugDevice()
        {
            bool result = false;
            if (Application.platform == RuntimePlatform.Android){
                result = javaObj.Call<bool>("isDebugDev");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer){
                int code = getuuid();
                if (code == 1111) {
                    result = true;
                }
                else  {
                    result = false;
                }
            }
            Debug.Log("----------------isDebugDevice "+result);
            return result;
        }

        /// <summary>
        /// The three phone-info getters fill in a value only on Android. The iOS branch is empty,
        /// so iOS and every other platform get null, as does an empty Android result.
        /// </summary>
        public string getPhoneVersion()
        {
            string result = string.Empty;
            if (Application.platform == RuntimePlatform.Android)
            {
                result = javaObj.Call<string>("getPhoneVersion");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
            Debug.Log("Phone version data: "+result);
            if (result == string.Empty)
            {
                result = null;
            }
            return result;
        }

        public string getPhoneType()
        {
            string result = string.Empty;
            if (Application.platform == RuntimePlatform.Android)
            {
                result = javaObj.Call<string>("getPhoneType");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
            Debug.Log("Phone type data: "+result);
            if (result == string.Empty)
            {
                result = null;
            }
            return result;
        }

        public string getPhoneIMEI()
        {
            string result = string.Empty;
            if (Application.platform == RuntimePlatform.Android)
            {
                result = javaObj.Call<string>("getPhoneIMEI");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
            Debug.Log("Phone IMEI data: "+result);
            if (result == string.Empty)
            {
                result = null;
            }
            return result;
        }


        public void AddOpenGameInfoJson(int gameId, string gameName, int version)
        {

            string json = PlayerPrefs.GetString(OPENGAMEINFOJSON, string.Empty);

        }

    }
}
