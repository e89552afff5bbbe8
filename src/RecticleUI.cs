/*
 * Pulses the crosshair size while PlayerManager reports firing, and snaps it back to 150x150 when
 * firing ends.
 */
using UnityEngine;

public class RecticleUI : MonoBehaviour
{
    public static RecticleUI Instance { get; private set; }

    public RectTransform recticleCrossRect;
    Vector2 normalSize = new Vector2(150, 150);
    int scaleSize = 10;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        PlayerManager.Firing += PlayerManager_Firing;
        PlayerManager.EndFire += PlayerManager_EndFire;
    }

    void OnDisable()
    {
        PlayerManager.Firing -= PlayerManager_Firing;
        PlayerManager.EndFire -= PlayerManager_EndFire;
    }

    void PlayerManager_Firing()
    {
        if (recticleCrossRect.sizeDelta.x <= 250)
        {
            // Steps alternate between -15 and +18, so the size drifts up 3 per two shots (150,
            // 135, 153, 138, ...). Once the width passes 250 it is reset to 240.
            scaleSize = scaleSize > 0 ? -15 : 18;

            recticleCrossRect.sizeDelta += new Vector2(scaleSize, scaleSize);
        }
        else
        {
            recticleCrossRect.sizeDelta = new Vector2(240, 240);
        }
    }

    void PlayerManager_EndFire()
    {
        recticleCrossRect.sizeDelta = normalSize;
    }
    
}
