/*
 * Scales a particle marker with its distance from Cam and plays it only while it sits near the
 * centre of that camera's view.
 */
using UnityEngine;

namespace BelmeDor
{
    //雷达搜索标记
    public class ShootMark : MonoBehaviour
    {
        public Camera Cam;
        private ParticleSystem mark;

        // Use this for initialization
        void Start ()
        {
            mark = this.gameObject.GetComponent<ParticleSystem>();
        }
	
        // Update is called once per frame
        void Update ()
        {
            if (Cam == null) { return; }
            float distance = (Cam.transform.position - this.transform.position).magnitude;
            // Size grows linearly with distance: 10 units away gives 1.5 and 20 gives 3.
            mark.startSize = 1.5f * distance / 10;

            //show mark
            Vector3 posInScreen = Cam.WorldToViewportPoint(this.transform.position);
            // The marker plays only inside the middle 40% of the viewport on both axes.
            if (posInScreen.x > 0.3f && posInScreen.x < 0.7f && posInScreen.y > 0.3f && posInScreen.y < 0.7f)
            {
                mark.Play();
            }
            else
            {
                mark.Stop();
            }
        }
    }
}
