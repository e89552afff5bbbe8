/*
 * Drives the lobby: at start it fetches a domain config, then an app-update config, push messages
 * and the game list, each coroutine waiting for the one before. The game list is first shown from
 * a per-language PlayerPrefs copy or an inspector default, then refreshed from the server in the
 * background and saved for the next load. Remote images are cached in persistentDataPath under
 * MD5-derived names. Game scenes are loaded, reloaded, switched and unloaded additively on top of
 * the scene at index 0, with the current one tracked in activeSceneName.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Text;
using BelmeDor;

public class MainControl : MonoBehaviour {
	/// <summary>
	/// Set in Awake; the static helpers downloadImage and GameOver go through it, so this component
	/// must have woken before they are called.
	/// </summary>
	public static MainControl sharedInstance = null;
	private float appversion;
	/// <summary>
	/// Set by _loadScene to the requested name when one of A1 to A4 is redirected to the IN11
	/// scene.
	/// </summary>
	public static string passdata;	// 传递数据
	public static bool loadedJSON;	// 是否已下载JSON
	public GameObject loadingUI, CoverFlowControl, CoverFlowUI, UI, updateUI, pushInfoUI, BleCheckUI;
	public GameObject returnUI;
	/// <summary>
	/// Name of the game scene currently loaded on top; reloadScene, switchScene and
	/// unloadGameScenes all rely on it.
	/// </summary>
	public static string activeSceneName;
	public GameObject bok, bnok;
	public GameObject gyroWarning;
	public GameObject pushInfoPrefab;
	public GameObject gameOverUI;

	[SerializeField]
	private string DOMAIN_CFG_URL = "https://dl.res.gamehub.example/domain_config.json";
	/// <summary>
	/// Filled by getDomainURL and prefixed to push picture paths and game icon paths before they
	/// are downloaded.
	/// </summary>
	private string RESOURCE_URL = string.Empty;
	private string ANDROID_DOMAIN = "android/";
	private string IOS_DOMAIN = "ios/";
	/// <summary>
	/// Stays empty if the domain config fails, which leaves the list, push and update URLs as bare
	/// file names.
	/// </summary>
	private string JSON_DOMAIN = string.Empty;
	
	private string CN_JSON_URL = "gamelist_main.json";
	private string EN_JSON_URL = "gamelist_main_en.json";
	private string JA_JSON_URL = "gamelist_main_ja.json";
	private string KO_JSON_URL = "gamelist_main_ko.json";
	private string RU_JSON_URL = "gamelist_main_ru.json";
	private string ES_JSON_URL = "gamelist_main_es.json";
	private string JSON_URL = string.Empty;	// 列表图片

	private string CN_PUSH_URL = "push_config.json";
	private string EN_PUSH_URL = "push_config_en.json";
	private string PUSH_URL = string.Empty;

	private string UPDATE_APP_URL = "update_config.json";
	private string UPDATE_URL = string.Empty;

	[TextArea (3, 100)]
	public string DEFAULTCNJSON = string.Empty;
	[TextArea (3, 100)]
	public string DEFAULTENJSON = string.Empty;
	[TextArea (3, 100)]
	public string DEFAULTJAJSON = string.Empty;
	[TextArea (3, 100)]
	public string DEFAULTRUJSON = string.Empty;
	[TextArea (3, 100)]
	public string DEFAULTKOJSON = string.Empty;
	[TextArea (3, 100)]
	public string DEFAULTESJSON = string.Empty;
	private string defaultJSON = string.Empty;
	/// <summary>
	/// The list currently shown; gameListJsonDownload also reads it to compare each game's version
	/// with the fresh download.
	/// </summary>
	private string STOREDJSON = string.Empty;

	void Awake () {
		sharedInstance = this;
	}

	void Start () {
		Application.targetFrameRate=24;

		if( (SystemInfo.supportsGyroscope == false) && (Application.platform == RuntimePlatform.Android) ) {
			gyroWarning.SetActive(true);
		}

		StartCoroutine(startCoroutines());
	}

	/// <summary>
	/// getDomainURL must finish first because the other three steps build their URLs from
	/// JSON_DOMAIN.
	/// </summary>
	IEnumerator startCoroutines(){
		yield return StartCoroutine(getDomainURL());
		yield return StartCoroutine(updateGameApp());
		yield return StartCoroutine(pushDownload());
		yield return StartCoroutine(gameListLoad());
	}

	IEnumerator getDomainURL(){
		//first get domain url and resource url from config json
		var cfgInfo = new WWW(DOMAIN_CFG_URL);
		yield return cfgInfo;
		if (cfgInfo.error != null) {
			Debug.Log(cfgInfo.error);
		}else{
			JSONClass cfgInfoRoot = JSON.Parse(cfgInfo.text) as JSONClass;
			if( cfgInfoRoot != null ){
				string domainurl = (string)cfgInfoRoot[CfgDomainJsonKey.DomainURL];
				// Debug devices take both the resource and JSON domains straight from the debug
				// keys, with no platform folder appended.
				bool isDebugUrl = GameFactory.Instance.isDebugDevice();
				if (isDebugUrl) {
					this.RESOURCE_URL = (string)cfgInfoRoot[CfgDomainJsonKey.DebugResourceURL];
					this.JSON_DOMAIN = (string)cfgInfoRoot[CfgDomainJsonKey.DebugDomainURL];
				} else {
					this.RESOURCE_URL = (string)cfgInfoRoot[CfgDomainJsonKey.ResourceURL];	
					// The platform folder is appended here: ios/ on iPhone and android/ on every
					// other platform.
					this.JSON_DOMAIN = domainurl+(Application.platform == RuntimePlatform.IPhonePlayer ? IOS_DOMAIN : ANDROID_DOMAIN);
					Debug.Log("URL:"+this.JSON_DOMAIN);
				}
			}
		}

		//combine json urls with domain url
		string language = Lang.language;
		// JA, KO, RU and ES get their own game list but share the EN push config; a language
		// outside these six leaves JSON_URL, PUSH_URL and defaultJSON empty.
		if (language == "CN") {
			this.JSON_URL = this.JSON_DOMAIN + this.CN_JSON_URL;
			this.PUSH_URL = this.JSON_DOMAIN + this.CN_PUSH_URL;
			defaultJSON = DEFAULTCNJSON;
			STOREDJSON = PlayerPrefs.GetString ("CNJSON", string.Empty);
		}else if (language == "EN") {
			this.JSON_URL = this.JSON_DOMAIN + this.EN_JSON_URL;
			this.PUSH_URL = this.JSON_DOMAIN + this.EN_PUSH_URL;
			defaultJSON = DEFAULTENJSON;
			STOREDJSON = PlayerPrefs.GetString ("ENJSON", string.Empty);
		}else if (language == "JA") {
			this.JSON_URL = this.JSON_DOMAIN + this.JA_JSON_URL;
			this.PUSH_URL = this.JSON_DOMAIN + this.EN_PUSH_URL;
			defaultJSON = DEFAULTJAJSON;
			STOREDJSON = PlayerPrefs.GetString ("JAJSON", string.Empty);
		}else if (language == "KO") {
			this.JSON_URL = this.JSON_DOMAIN + this.KO_JSON_URL;
			this.PUSH_URL = this.JSON_DOMAIN + this.EN_PUSH_URL;
			defaultJSON = DEFAULTKOJSON;
			STOREDJSON = PlayerPrefs.GetString ("KOJSON", string.Empty);
		}else if (language == "RU") {
			this.JSON_URL = this.JSON_DOMAIN + this.RU_JSON_URL;
			this.PUSH_URL = this.JSON_DOMAIN + this.EN_PUSH_URL;
			defaultJSON = DEFAULTRUJSON;
			STOREDJSON = PlayerPrefs.GetString ("RUJSON", string.Empty);
		}else if (language == "ES") {
			this.JSON_URL = this.JSON_DOMAIN + this.ES_JSON_URL;
			this.PUSH_URL = this.JSON_DOMAIN + this.EN_PUSH_URL;
			defaultJSON = DEFAULTESJSON;
			STOREDJSON = PlayerPrefs.GetString ("ESJSON", string.Empty);
		}

		// Built even when the config download failed, so updateGameApp always has some URL to
		// request.
		this.UPDATE_URL = this.JSON_DOMAIN + this.UPDATE_APP_URL;
	}

	void OnApplicationFocus (bool focus) {
		if (focus) {
			Debug.Log ("App activated");
		} else {
			Debug.Log ("App backstage");
		}
	}

	void OnApplicationPause(bool pause){
		if (pause) {
			Debug.Log ("App Pause true");
			// destoryInit is called every time the app goes to the background.
			GameFactory.Instance.destoryInit ();
		} else {
			Debug.Log ("App Pause false");
		}
	}

	void updateCoverFlow() {
		// 先移除图片
		GameObject[] deleteImages = GameObject.FindGameObjectsWithTag("GameItem");
		foreach( GameObject img in deleteImages ) {
			Destroy(img);
		}

		// 建立新的图片
		CoverFlow cf = CoverFlowControl.GetComponent<CoverFlow>();
		cf.Clear();

		// gameLobbyShow rebuilds the list from the stored or default JSON and then starts a new
		// background download.
		this.gameLobbyShow ();
	}

	void checkUpdateApp(){
		StartCoroutine(updateGameApp());
	}

	IEnumerator updateGameApp(){
		// Read fresh on every check and compared as a float, e.g. a server version 1.2 against an
		// app version 1.1 shows updateUI.
		this.appversion = GameFactory.Instance.getAPPVersionCode ();
		var updateInfo = new WWW(UPDATE_URL);
		yield return updateInfo;
		if (updateInfo.error != null) {
			Debug.Log(updateInfo.error);
		}else{
			// A plain text check of the key names runs before the JSON is parsed.
			if (isCheckUpdateJSON(updateInfo.text)) {
				JSONClass updateInfoRoot = JSON.Parse(updateInfo.text) as JSONClass;

				if( updateInfoRoot != null ){
					string updateInfoString = updateInfo.text;
					if (updateInfoString.Contains (UpdateAppJsonKey.ISSHOWBLUETOOTH)) {
						// The flag is parsed only when its key appears in the text; a value of 1
						// on Android shows BleCheckUI, which Update hides once a device connects.
						int isshowbluetooth = int.Parse ((string)updateInfoRoot [UpdateAppJsonKey.ISSHOWBLUETOOTH]);
						if (Application.platform == RuntimePlatform.Android && isshowbluetooth == 1) {
							BleCheckUI.SetActive (true);
						}	
					}

					JSONArray list = updateInfoRoot[UpdateAppJsonKey.DATA] as JSONArray;
					foreach( JSONClass item in list ){
						// Only the first entry with id 0 is used; the loop stops after it.
						int gamecenterId = int.Parse((string)item [UpdateAppJsonKey.GAMECENTERID]);
						if (gamecenterId == 0) {
							float newversion = 0;
							string url = string.Empty;
							// On platforms other than Android and iPhone, newversion stays 0 and
							// url stays empty, so the dialog is never shown.
							if (Application.platform == RuntimePlatform.Android) {
								newversion = float.Parse ((string)item [UpdateAppJsonKey.ANDROIDVERSION]);
								url = (string)item [UpdateAppJsonKey.ANDROIDDOWNLOADURL];
							} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
								newversion = float.Parse ((string)item [UpdateAppJsonKey.IOSVERSION]);
								url = (string)item [UpdateAppJsonKey.IOSDOWNLOADURL];
							}
							if (newversion > appversion) {
								updateUI.SetActive (true);
							}
							// The listener captures url, so the button opens the download address
							// for the current platform.
							updateUI.GetComponentInChildren<Button> ().onClick.AddListener (() => {
								openURL (url);});
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// True only if every key name occurs somewhere in the raw text; nesting and values are not
	/// checked.
	/// </summary>
	bool isCheckUpdateJSON(string json){
		if (json.Contains (UpdateAppJsonKey.DATA) == false) {
			return false;
		}
		if (json.Contains (UpdateAppJsonKey.GAMECENTERID) == false) {
			return false;
		}
		if (json.Contains (UpdateAppJsonKey.ANDROIDVERSION) == false) {
			return false;
		}
		if (json.Contains (UpdateAppJsonKey.ANDROIDDOWNLOADURL) == false) {
			return false;
		}
		if (json.Contains (UpdateAppJsonKey.IOSVERSION) == false) {
			return false;
		}
		if (json.Contains (UpdateAppJsonKey.IOSDOWNLOADURL) == false) {
			return false;
		}
		return true;
	}

	void pushMsg () {
		StartCoroutine(pushDownload());
	}

	IEnumerator pushDownload(){
		var pushinfo = new WWW(PUSH_URL);
		yield return pushinfo;
		// The panel is shown only when the whole list parsed and every picture loaded.
		bool showMsg = false;
		if (pushinfo.error != null) {
			Debug.Log(pushinfo.error);
		}else{
			if (isCheckPushJSON(pushinfo.text)) {
				JSONClass pushInfoRoot = JSON.Parse(pushinfo.text) as JSONClass;
				if( pushInfoRoot != null){
					JSONArray list = pushInfoRoot[PushJsonKey.DATA] as JSONArray;
					int errorNum = 0;
					foreach( JSONClass msg in list ){
						string url = (string)msg[PushJsonKey.MSGCONTENTURL];
						// Picture paths are relative and joined to RESOURCE_URL; the cache name is
						// the MD5 of that full URL.
						string imgurl = this.RESOURCE_URL + (string)msg[PushJsonKey.MSGPICTUREURL];
						string path = Application.persistentDataPath + "/";
						string imagename = Md5Sum(imgurl);
						string file = null;
						Texture2D tex = null;

						// A cached copy is reused and never fetched again, even if the server
						// picture at the same path has changed.
						if (File.Exists(path + imagename)) { // 檢查是否已經下載過了
							file = path + imagename;
						}
						if (file == null){
							// Pictures download one at a time; the loop waits here before it
							// handles the next message.
							WWW imgwww = new WWW(imgurl);
							yield return imgwww;
							if (imgwww.error == null) {
								tex = imgwww.texture;
								File.WriteAllBytes(path + imagename, imgwww.bytes);
							}
						}else{
							// The 4×4 size is a placeholder; LoadImage resizes the texture to the
							// stored image.
							tex = new Texture2D(4, 4);
							tex.LoadImage(File.ReadAllBytes(file));
						}
						if( tex != null ){
							GameObject htmlContent = Instantiate(pushInfoPrefab);
							htmlContent.transform.SetParent(pushInfoUI.transform);
							htmlContent.transform.localScale = Vector3.one;
							htmlContent.transform.localPosition = Vector3.zero;
							htmlContent.GetComponentInChildren<RawImage> ().texture = tex;
							// Only the first Button under the prefab is linked to the message's
							// content URL.
							htmlContent.GetComponentsInChildren<Button> ()[0].onClick.AddListener (() => {
								Debug.Log(url);
								openURL (url);
							});
						}else{
							errorNum++;
							Debug.Log ("push img errorNum=" + errorNum);
						}
					}
					// An empty data array also leaves errorNum at 0, so the panel opens with no
					// items.
					if (errorNum == 0) {
						showMsg = true;
					}
				}
			}
		}
		if (showMsg) {
			pushInfoUI.SetActive (true);
			Canvas.ForceUpdateCanvases ();
		}
	}

	bool isCheckPushJSON(string json){
		if (json.Contains (PushJsonKey.DATA) == false) {
			return false;
		}
		if (json.Contains (PushJsonKey.MSGCONTENTURL) == false) {
			return false;
		}
		if (json.Contains (PushJsonKey.MSGPICTUREURL) == false) {
			return false;
		}
		return true;
	}

	void gameLobbyShow(){
		StartCoroutine(gameListLoad());
	}

	// 讀取JSON(游戏信息)
	IEnumerator gameListLoad () {
		// The cover flow is hidden behind the loading UI while the list is rebuilt.
		CoverFlowControl.SetActive (false);
		loadingUI.SetActive (true);

		string language = Lang.language;
		if (language == "CN") {
			STOREDJSON = PlayerPrefs.GetString ("CNJSON", string.Empty);
		}else if (language == "EN") {
			STOREDJSON = PlayerPrefs.GetString ("ENJSON", string.Empty);
		}else if (language == "JA") {
			STOREDJSON = PlayerPrefs.GetString ("JAJSON", string.Empty);
		}else if (language == "ES") {
			STOREDJSON = PlayerPrefs.GetString ("ESJSON", string.Empty);
		}else if (language == "RU") {
			STOREDJSON = PlayerPrefs.GetString ("RUJSON", string.Empty);
		}else if (language == "KO") {
			STOREDJSON = PlayerPrefs.GetString ("KOJSON", string.Empty);
		}

		// With no saved list for this language, the inspector default chosen in getDomainURL is
		// used.
		if (STOREDJSON == null || STOREDJSON == string.Empty) {
			STOREDJSON = defaultJSON;
		}
		//pause a frame for loading
		yield return STOREDJSON;

		CoverFlow cf = CoverFlowControl.GetComponent<CoverFlow>();

		JSONClass root = JSON.Parse(STOREDJSON) as JSONClass;
		if( root != null ){
			cf.Clear();
			JSONArray list = root[GamesJsonKey.DATA] as JSONArray;
			foreach( JSONClass game in list ){
				// Games whose isEnabled is not 1 are skipped; int.Parse throws on a missing or
				// non-numeric value, and that ends this coroutine.
				var isenabled = int.Parse((string)game[GamesJsonKey.ISENABLED]);
				if (isenabled == 1) {
					GameObject gInfo = CoverFlow.addGameInfo ();
					gameinfo g = gInfo.AddComponent<gameinfo> ();
					g.gameid = int.Parse((string)game [GamesJsonKey.GAMEID]);
					g.gamename = (string)game [GamesJsonKey.GAMENAME];
					g.gamedescription = (string)game [GamesJsonKey.GAMEDETAILS];
					g.iconurl = (string)game [GamesJsonKey.GAMEICONURL];
					g.imageurl = (string)game [GamesJsonKey.GAMEMAXIMGURL];
					g.launchURL_iOS = (string)game [GamesJsonKey.IPHONEGAMEURLSCHEME];
					g.launchURL_Android = (string)game [GamesJsonKey.ANDROIDGAMEPACKAGENAME];
					g.downloadURL_iOS = (string)game [GamesJsonKey.IPHONEGAMEURL];
					g.downloadURL_Android = (string)game [GamesJsonKey.ANDROIDGAMEURL];
					var isinnergame = int.Parse((string)game[GamesJsonKey.ISINNERGAME]);
					g.built_in = isinnergame == 1 ? true : false;
					// param carries the game id as text to openExternalGame.
					g.param = (string)game [GamesJsonKey.GAMEID];
					g.gameversion = int.Parse((string)game [GamesJsonKey.GAMEVERSION]);
					// Built-in games reuse the iOS URL-scheme field as their scene name, which
					// startSelectedGame passes to loadScene.
					g.scenename = g.launchURL_iOS;
				}
			}
		}
		loadingUI.SetActive (false);
		CoverFlowControl.SetActive (true);
		// The download starts only after the cached list is shown, so a fresh list appears on the
		// next gameListLoad rather than now.
		cf.Reset ();
		StartCoroutine(gameListJsonDownload());
	}

	IEnumerator gameListJsonDownload () {
		var www = new WWW(JSON_URL);
		yield return www;

		//if download json success
		if (www.error == null) {
			string json = www.text;
			if (isCheckGameListJSON(json)) {
				JSONClass root = JSON.Parse (json) as JSONClass;
				// The list being shown is the base for comparing versions of cached icons.
				JSONClass defRoot = JSON.Parse (STOREDJSON) as JSONClass;
				if (root != null) {
					JSONArray gamelist = root [GamesJsonKey.DATA] as JSONArray;
					JSONArray defGamelist = defRoot [GamesJsonKey.DATA] as JSONArray;
					int errorNum = 0;
					foreach (JSONClass gameinfo in gamelist) {
						int _enabled = int.Parse ((string)gameinfo [GamesJsonKey.ISENABLED]);
						int _inner = int.Parse ((string)gameinfo [GamesJsonKey.ISINNERGAME]);
						// Icons are fetched only for enabled external games; built-in games are
						// left alone.
						if (_enabled == 1 && _inner == 0) {
							string iconurl = this.RESOURCE_URL + (string)gameinfo [GamesJsonKey.GAMEICONURL];
							string path = Application.persistentDataPath + "/";
							// Unlike push pictures, the cache name here is the MD5 of the relative
							// icon path, not of the full URL.
							string imagename = Md5Sum ((string)gameinfo [GamesJsonKey.GAMEICONURL]);
							string file = null;
							Texture2D tex = null;

							if (File.Exists (path + imagename)) {
								// 檢查是否已經下載過了
								file = path + imagename;
							}

							if (file == null) {
								var imgwww = new WWW (iconurl);
								yield return imgwww;
								if (imgwww.error == null) {
									tex = imgwww.texture;
									File.WriteAllBytes (path + imagename, imgwww.bytes);
								} else {
									errorNum++;
									Debug.Log ("Download Game icon errorNum=" + errorNum);
								}
							} else {
								// A cached icon is fetched again only when the same game id in the
								// shown list has a lower version and isUpdateIcon is 1, e.g. shown
								// version 3, new version 4, flag 1.
								int gId = int.Parse((string)gameinfo[GamesJsonKey.GAMEID]);
								int version = int.Parse((string)gameinfo[GamesJsonKey.GAMEVERSION]);
								int isUpdateIcon = int.Parse((string)gameinfo[GamesJsonKey.ISUPDATEICON]);
								foreach (JSONClass defgameinfo in defGamelist) {
									int dfGId = int.Parse((string)defgameinfo[GamesJsonKey.GAMEID]);
									int dfversion = int.Parse((string)defgameinfo[GamesJsonKey.GAMEVERSION]);
									if (gId == dfGId) {
										if (dfversion < version && isUpdateIcon == 1) {
											var imgwww = new WWW (iconurl);
											yield return imgwww;
											if (imgwww.error == null) {
												tex = imgwww.texture;
												File.WriteAllBytes (path + imagename, imgwww.bytes);
											} else {
												errorNum++;
												Debug.Log ("Download Game icon errorNum=" + errorNum);
											}	
										}	
										// The first matching game id ends the inner search.
										break;
									}
								}
							}
						}
					}
					// The new list is saved only when no icon download failed, so every icon of a
					// saved list is cached; otherwise the next run tries again.
					if (errorNum == 0) {
						string language = Lang.language;
						if (language == "CN") {
							PlayerPrefs.SetString ("CNJSON", json);
							PlayerPrefs.Save ();
						} else if (language == "EN") {
							PlayerPrefs.SetString ("ENJSON", json);
							PlayerPrefs.Save ();
						} else if (language == "ES") {
							PlayerPrefs.SetString ("ESJSON", json);
							PlayerPrefs.Save ();
						} else if (language == "JA") {
							PlayerPrefs.SetString ("JAJSON", json);
							PlayerPrefs.Save ();
						} else if (language == "KO") {
							PlayerPrefs.SetString ("KOJSON", json);
							PlayerPrefs.Save ();
						} else if (language == "RU") {
							PlayerPrefs.SetString ("RUJSON", json);
							PlayerPrefs.Save ();
						}
					}
				}
			}
		}else{
			Debug.Log ("Load JSON failed");
		}
	}

	/// <summary>
	/// Covers every key gameListLoad reads except GAMEVERSION; ISUPDATEICON, read during the icon
	/// check, is not tested either.
	/// </summary>
	bool isCheckGameListJSON(string json){
		if (json.Contains (GamesJsonKey.DATA) == false) {
			return false;
		}
		if (json.Contains (GamesJsonKey.ISENABLED) == false) {
			return false;
		}
		if (json.Contains (GamesJsonKey.GAMEID) == false) {
			return false;
		}
		if (json.Contains (GamesJsonKey.GAMENAME) == false) {
			return false;
		}
		if (json.Contains (GamesJsonKey.GAMEDETAILS) == false) {
			return false;
		}
		if (json.Contains (GamesJsonKey.GAMEICONURL) == false) {
			return false;
		}
		if (json.Contains (GamesJsonKey.GAMEMAXIMGURL) == false) {
			return false;
		}
		if (json.Contains (GamesJsonKey.IPHONEGAMEURLSCHEME) == false) {
			return false;
		}
		if (json.Contains (GamesJsonKey.ANDROIDGAMEPACKAGENAME) == false) {
			return false;
		}
		if (json.Contains (GamesJsonKey.IPHONEGAMEURL) == false) {
			return false;
		}
		if (json.Contains (GamesJsonKey.ANDROIDGAMEURL) == false) {
			return false;
		}
		if (json.Contains (GamesJsonKey.ISINNERGAME) == false) {
			return false;
		}
		return true;
	}

	void Update() {
		// Runs every frame to keep bok and bnok in step with the Bluetooth link; a connection also
		// closes BleCheckUI.
		if (BluetoothManager.Instance.IsConnectted) {
			bok.SetActive(true);
			bnok.SetActive(false);
			BleCheckUI.SetActive (false);
		} else {
			bok.SetActive(false);
			bnok.SetActive(true);
		}
	}

	// 跳到某個場景
	public void loadScene(string scenename) {
		StartCoroutine(_loadScene(scenename));
	}

	public void unloadScene() {
		StartCoroutine(_unloadScene());
	}

	public void reloadScene() {
		StartCoroutine(_reloadScene());
	}

	public void switchScene(string scenename) {
		StartCoroutine(_switchScene(scenename));
	}

	public bool sceneExist(string scenename) {
		return true;
	}

	// 跳到某個場景
	IEnumerator _loadScene(string scenename) {
		loadingUI.SetActive(true);
		pushInfoUI.SetActive (false);
		updateUI.SetActive (false);
		// Waits one frame so the loading UI shows before the heavier work starts.
		yield return true;

		string sn = scenename;
		// A1 to A4 all load scene IN11; passdata keeps the requested name, and sn keeps it for the
		// returnUI check below.
		if (scenename == "A1" || scenename == "A2" || scenename == "A3" || scenename == "A4") {
			passdata = scenename;
			scenename = "IN11";
		}

		highscoremanager.sharedInstance.hide ();
		CoverFlowUI.SetActive(false);
		UI.SetActive(false);
		gameOverUI.SetActive(false);

		// Additive, so the scene at index 0 stays loaded under the game.
		AsyncOperation loading = SceneManager.LoadSceneAsync(scenename, LoadSceneMode.Additive);

		// Wait until we are done loading the scene
		while (loading.isDone == false) {
			yield return null;
		}

		// Objects instantiated from now on go into the game scene, since it becomes the active
		// scene.
		SceneManager.SetActiveScene(SceneManager.GetSceneByName(scenename));
		activeSceneName = scenename;

		// returnUI stays hidden for the A1 to A4 entries.
		if (sn != "A1" && sn != "A2" && sn != "A3" && sn != "A4") {
			returnUI.SetActive(true);
		}
		loadingUI.SetActive(false);
	}

	IEnumerator _unloadScene() {
		loadingUI.SetActive(true);
		yield return true;

		returnUI.SetActive(false);
		highscoremanager.sharedInstance.hide ();
		gameOverUI.SetActive(false);

		// Only the active scene's unload is awaited; other extra scenes are started without
		// waiting.
		AsyncOperation unloading = unloadGameScenes();
		// Wait until we are done unloading the scene
		while (unloading.isDone == false) {
			yield return null;
		}

		CoverFlowUI.SetActive(true);
		UI.SetActive(true);

		// Runs after the unload completes, so the game's assets are no longer referenced when they
		// are freed.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		loadingUI.SetActive(false);

		// ResetCurrent runs last, once the lobby UI is visible again.
		CoverFlowControl.GetComponent<CoverFlow> ().ResetCurrent ();
	}

	IEnumerator _reloadScene() {
		loadingUI.SetActive(true);
		yield return true;

		highscoremanager.sharedInstance.hide ();
		gameOverUI.SetActive(false);

		AsyncOperation unloading = unloadGameScenes();
		// Wait until we are done unloading the scene
		while (unloading.isDone == false) {
			yield return null;
		}

		// activeSceneName is unchanged, so the same game loads again from a fresh state.
		AsyncOperation loading = SceneManager.LoadSceneAsync(activeSceneName, LoadSceneMode.Additive);

		// Wait until we are done loading the scene
		while (loading.isDone == false) {
			yield return null;
		}

		SceneManager.SetActiveScene(SceneManager.GetSceneByName(activeSceneName));

		loadingUI.SetActive(false);
	}

	// The game's scene goes last: the scenes it loaded on top of the lobby (the AR hub's rounds) go first.
	AsyncOperation unloadGameScenes() {
		// Counts down from the top and stops before index 0, so the first loaded scene is never
		// unloaded.
		for (int i = SceneManager.sceneCount - 1; i > 0; i--) {
			if (SceneManager.GetSceneAt(i).name != activeSceneName) SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(i).name);
		}
		// Only this operation is returned, so callers wait on it alone.
		return SceneManager.UnloadSceneAsync(activeSceneName);
	}

	// 跳到某個場景
	IEnumerator _switchScene(string scene) {
		loadingUI.SetActive(true);
		yield return true;

		highscoremanager.sharedInstance.hide ();
		gameOverUI.SetActive(false);

		string currentScene = activeSceneName;

		// The new scene loads before the old one is unloaded, so a game scene stays loaded the
		// whole time.
		AsyncOperation loading = SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);

		// Wait until we are done loading the scene
		while (loading.isDone == false) {
			yield return null;
		}

		// Updated before the unload, so the saved currentScene is removed and not the new one.
		activeSceneName = scene;
		SceneManager.SetActiveScene(SceneManager.GetSceneByName(activeSceneName));

		AsyncOperation unloading = SceneManager.UnloadSceneAsync(currentScene);
		// Wait until we are done unloading the scene
		while (unloading.isDone == false) {
			yield return null;
		}

		loadingUI.SetActive(false);
	}

	public void showLoading() {
		loadingUI.SetActive (true);
	}

	public void hideLoading() {
		loadingUI.SetActive (false);
	}

	/* 開始遊戲 */
	public void startSelectedGame() {
		// Uses CoverFlow's static selection; an item with no gameinfo does nothing.
		int index = CoverFlow.currentIndex;
		GameObject obj = CoverFlow.photos[index];
		gameinfo game = obj.GetComponent<gameinfo>();
		if (game != null) {
			if( game.built_in ) {
				loadScene(game.scenename);
			}else{
				// A return of 1 marks the game as shown and turns on its progress bar; any other
				// value leaves the item as it is.
				int returnVar=GameFactory.Instance.openExternalGame(game.downloadURL_iOS,game.downloadURL_Android,game.launchURL_iOS,game.launchURL_Android,game.param);
				if (returnVar == 1) {
					game.isShow = true;
					game.progressBar.SetActive (true);
				}
			}
		}
	}

	public static void openURL(string url) {
		Application.OpenURL(url);
	}

	public static void downloadImage(string url, RawImage img) {
		// Goes through sharedInstance because a static method cannot start a coroutine on its own.
		sharedInstance.StartCoroutine(sharedInstance.downImage(url, img));
	}

	IEnumerator downImage(string url, RawImage img) {
		// Only reads the cache: if no file was saved under the MD5 of url, img keeps its current
		// texture.
		yield return null;

		string path = Application.persistentDataPath + "/";
		string imagename = Md5Sum(url);
		string file = null;
		Texture2D tex = null;
		if (File.Exists(path + imagename)) { // 檢查是否已經下載過了
			file = path + imagename;
		}

		if (file != null){
			tex = new Texture2D(4, 4);
			tex.LoadImage(File.ReadAllBytes(file));
		}
		if( tex != null ) {
			img.texture = tex;
		}
	}

	/// <summary>
	/// Hashes the ASCII bytes and writes each of the 16 hash bytes as two uppercase hex digits,
	/// giving 32 characters; e.g. byte 10 becomes 0A.
	/// </summary>
	public string Md5Sum(string input){
		MD5 md5 = MD5.Create();
		byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
		byte[] hash = md5.ComputeHash(inputBytes);
		md5.Clear();

		string sb = string.Empty;
		for (int i = 0; i < hash.Length; i++){
			sb += hash[i].ToString("X2");
		}
		return sb;
	}

	public static void GameOver(int score) {
		sharedInstance.gameOverUI.SetActive (true);
		// A negative score shows the game-over panel without a score.
		if (score >= 0) {
			highscoremanager.sharedInstance.showScore (score);
		}
	}
}
