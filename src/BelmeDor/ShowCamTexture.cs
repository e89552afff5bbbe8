/*
 * Shows the rear camera feed on this object's RawImage: Start opens the first camera that is not
 * front-facing and plays it, OnDestroy stops it, and Update flips and turns the image each frame
 * to suit platform and device orientation.
 */
using UnityEngine;

namespace BelmeDor
{
    public class ShowCamTexture : MonoBehaviour
    {	
        WebCamTexture webCamTexture;

        void Start()
        {
            webCamTexture = null;

            // If every camera faces the front, or there is none, no texture is created and the
            // image is left as it was.
            for (int i = 0; i < WebCamTexture.devices.Length; i++)
            {
                if (!WebCamTexture.devices[i].isFrontFacing)
                {
                    string camName = WebCamTexture.devices [i].name;
                    // 1280 by 720 at 30 frames per second are requested values; the camera may
                    // deliver another size.
                    webCamTexture = new WebCamTexture (camName, 1280, 720, 30);
                    break;
                }
            }
            if (webCamTexture != null)
            {
                GetComponent<UnityEngine.UI.RawImage>().texture = webCamTexture;
                webCamTexture.Play ();
            }
        }

        // The camera is released with the image.
        void OnDestroy()
        {
            if (webCamTexture != null)
                webCamTexture.Stop();
        }

        // Update is called once per frame
        void Update()
        {
            // Only the first matching case applies, and each sets both rotation and scale so
            // nothing from an earlier frame carries over.
            if (Application.platform == RuntimePlatform.IPhonePlayer && Input.deviceOrientation == DeviceOrientation.LandscapeLeft) {
                GetComponent<RectTransform> ().localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
                GetComponent<RectTransform> ().localScale = new Vector3 (-1, -1, 1);
            } else if (Application.platform == RuntimePlatform.Android && Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
                GetComponent<RectTransform> ().localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
                GetComponent<RectTransform> ().localScale = new Vector3 (1, -1, 1);
            } else if (Application.platform == RuntimePlatform.IPhonePlayer && Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
                GetComponent<RectTransform> ().localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
                GetComponent<RectTransform> ().localScale = new Vector3 (-1, 1, 1);
            } else {
                // Any other platform or orientation, portrait or face-up included, gets the
                // identity rotation and unit scale.
                GetComponent<RectTransform> ().localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
                GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
            }
        }
    }
}
