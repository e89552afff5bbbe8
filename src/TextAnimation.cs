/*
 * Animates a popup text once through fixed-step states: it scales up to scaleMax, shrinks to
 * stayScale, holds for stayTime, fades the CanvasGroup alpha, then destroys itself. FixedUpdate
 * dispatches on textStatus, which starts at scalerAdd because that is the enum's first value. Each
 * state method switches to the next state when its limit is reached.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class TextAnimation : MonoBehaviour
{

    [Range(0.1f, 5f)]
    public float scaleSpeed = 2f;
    [Range(0.1f, 5f)]
    public float alphaSpeed = 0.8f;
    [Range(0.1f, 5f)]
    public float stayTime = 1.5f;
    [Range(0.1f, 5f)]
    public float scaleMax = 1.3f;
    [Range(0.1f, 5f)]
    public float stayScale = 1f;

    TextStatus textStatus;

    private int timer;


    private void FixedUpdate()
    {
        switch (textStatus)
        {
            case TextStatus.scalerAdd:
                ScalerAdd(scaleMax);
                break;
            case TextStatus.scaleMinus:
                ScalerMinus(stayScale);
                break;
            case TextStatus.stay:
                Stay(stayTime, TextStatus.alpha);
                break;
            case TextStatus.alpha:
                alpha();
                break;
            case TextStatus.destroy:
                break;
            default:
                break;
        }
    }

    void ScalerAdd(float max)
    {
        if (transform.localScale.x < max)
        {
            // At scaleSpeed 2 the scale grows by 2 per second, so going from 1 to 1.3 takes about
            // 0.15 s; only x is checked.
            transform.localScale += new Vector3(1, 1, 1) * Time.fixedDeltaTime * scaleSpeed;
        }
        else
        {
            textStatus = TextStatus.scaleMinus;
            timer = 0;
        }
    }
    void ScalerMinus(float min)
    {
        if (transform.localScale.x > min)
        {
            transform.localScale -= new Vector3(1, 1, 1) * Time.fixedDeltaTime * scaleSpeed;
        }
        else
        {
            textStatus = TextStatus.stay;
            timer = 0;
        }
    }
    void Stay(float time, TextStatus nextStatus)
    {
        // Counts FixedUpdate ticks; time * 50 assumes the default 0.02 s fixed step, so 1.5 s is
        // 75 ticks.
        if (timer < time * 50)
        {
            timer++;
        }
        else
        {
            textStatus = nextStatus;
        }
    }

    void alpha()
    {
        try
        {
            if (GetComponent<CanvasGroup>().alpha > 0.01f)
            {
                // At alphaSpeed 0.8, full alpha fades out in about 1.25 s.
                GetComponent<CanvasGroup>().alpha -= alphaSpeed * Time.fixedDeltaTime;
            }
            else
            {
                textStatus = TextStatus.destroy;
                Destroy(gameObject);
            }
        }
        catch { }
    }

    /// <summary>
    /// Disabling also destroys the text, so it never resumes mid-animation.
    /// </summary>
    void OnDisable()
    {
        Destroy(gameObject);
    }

    enum TextStatus
    {
        scalerAdd,
        scaleMinus,
        stay,
        alpha,
        destroy
    }
}
