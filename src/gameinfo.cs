/*
 * Fills one entry in a list of games with its title, its icon and, while a download is running, a
 * progress bar. Built-in entries load the icon from Resources, using the launchURL_iOS field as
 * the resource path; other entries download it from iconurl. Start checks the download status
 * keyed by launchURL_Android. If a download is running, Update polls it about once per second to
 * update the slider and the size text, and hides the bar when the download finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class gameinfo : MonoBehaviour
{
    public int gameid;
    public string gamename;
    public string gamedescription;
    public string iconurl;
    public string imageurl;
    public string launchURL_iOS;
    public string launchURL_Android;
    public string downloadURL_iOS;
    public string downloadURL_Android;
    public int gameversion;
    public bool built_in;
    public string scenename;
    public GameObject progressBar;
    public bool isShow = false;
    private int num = 0;
    private float timer = 1f;
    public string param = string.Empty;

    private void Start()
    {
        // Found by name among active scene objects, then hidden until a running download is seen.
        progressBar = GameObject.Find("Progress Bar");
        progressBar.SetActive(false);
        GetComponentInChildren<Text>().text = gamename;
        if (built_in == true)
        {
            GetComponentInChildren<RawImage>().texture = Resources.Load(launchURL_iOS, typeof(Texture2D)) as Texture2D;
        }
        else
        {
            MainControl.downloadImage(iconurl, GetComponentInChildren<RawImage>());
        }
        int status = BelmeDor.GameFactory.Instance.getDownloadStatus(launchURL_Android);
        if (status == (int)BelmeDor.eDownloadStatus.downloading)
        {
            progressBar.SetActive(true);
            isShow = true;
        }
    }

    private void Update()
    {
        if (isShow)
        {
            // Counts down one second of frame time, so the status is polled about once per second
            // rather than every frame.
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                int status = BelmeDor.GameFactory.Instance.getDownloadStatus(launchURL_Android);
                if (status == (int)BelmeDor.eDownloadStatus.downloading)
                {
                    int percent = BelmeDor.GameFactory.Instance.getDownloadPercent(launchURL_Android);
                    GetComponentInChildren<Slider>().value = percent;
                    string size = BelmeDor.GameFactory.Instance.getDownloadSizeProgress(launchURL_Android);
                    GameObject.Find("downloadSize").GetComponent<Text>().text = size;
                }
                else if (status == (int)BelmeDor.eDownloadStatus.downloadFinish)
                {
                    isShow = false;
                    progressBar.SetActive(false);
                }
                // Reset after every poll whatever the status; a status other than downloading or
                // finished leaves the bar as it is.
                timer = 1f;
            }
        }
    }
}
