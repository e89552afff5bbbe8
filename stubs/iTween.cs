// Stand-in for iTween, the tweening library: only PunchScale and ShakePosition, which FishGame
// (a hit fish) and BelmeDor.Player (hit by an enemy bullet) call. Each call puts a small component
// on the object that animates it over the given time and then removes itself.
using UnityEngine;

public static class iTween
{
    // Punches the object's localScale by amount: a decaying wobble about its scale, back to it
    // after time seconds. A new punch on an object already punching restarts from its first scale.
    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        iTweenPunchScale tween = target.GetComponent<iTweenPunchScale>();
        if (tween == null || tween.Done)
        {
            tween = target.AddComponent<iTweenPunchScale>();
            tween.StartScale = target.transform.localScale;
        }
        tween.Amount = amount;
        tween.Duration = time;
        tween.Elapsed = 0;
    }

    // Shakes the object's localPosition by up to amount on each axis, shrinking to nothing, back to
    // its position after time seconds. A new shake on an object already shaking restarts from its
    // first position.
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        iTweenShakePosition tween = target.GetComponent<iTweenShakePosition>();
        if (tween == null || tween.Done)
        {
            tween = target.AddComponent<iTweenShakePosition>();
            tween.StartPosition = target.transform.localPosition;
        }
        tween.Amount = amount;
        tween.Duration = time;
        tween.Elapsed = 0;
    }
}

public class iTweenPunchScale : MonoBehaviour
{
    internal Vector3 StartScale;
    internal Vector3 Amount;
    internal float Duration;
    internal float Elapsed;
    internal bool Done;

    void Update()
    {
        if (Done)
            return;
        Elapsed += Time.deltaTime;
        if (Elapsed >= Duration)
        {
            transform.localScale = StartScale;
            Done = true;
            Destroy(this);
            return;
        }
        float p = Mathf.Clamp01(Elapsed / Duration);
        // three swings that die away, ending on the start scale
        float k = Mathf.Sin(p * Mathf.PI * 6) * Mathf.Exp(-4 * p);
        transform.localScale = StartScale + Amount * k;
    }
}

public class iTweenShakePosition : MonoBehaviour
{
    internal Vector3 StartPosition;
    internal Vector3 Amount;
    internal float Duration;
    internal float Elapsed;
    internal bool Done;

    void Update()
    {
        if (Done)
            return;
        Elapsed += Time.deltaTime;
        if (Elapsed >= Duration)
        {
            transform.localPosition = StartPosition;
            Done = true;
            Destroy(this);
            return;
        }
        float left = 1 - Mathf.Clamp01(Elapsed / Duration);
        Vector3 offset = new Vector3(Random.Range(-Amount.x, Amount.x),
                                     Random.Range(-Amount.y, Amount.y),
                                     Random.Range(-Amount.z, Amount.z));
        transform.localPosition = StartPosition + offset * left;
    }
}
