// Stand-in for iTween, the tweening library: only PunchScale and ShakePosition, which FishGame
// (a hit fish) and BelmeDor.Player (hit by an enemy bullet) call. Each call puts a small component
// on the object that animates it over the given time and then removes itself.
using UnityEngine;

public static class iTween
{
    // Punches the object's localScale by amount: a decaying wobble about its scale, back to it
    // after time seconds.
    public static void PunchScale(GameObject target, Vector3 amount, float time) { Tween<iTweenPunchScale>(target, amount, time); }

    // Shakes the object's localPosition by up to amount on each axis, shrinking to nothing, back to
    // its position after time seconds.
    public static void ShakePosition(GameObject target, Vector3 amount, float time) { Tween<iTweenShakePosition>(target, amount, time); }

    // A new call on an object already running one of that kind restarts it from its first value.
    static void Tween<T>(GameObject target, Vector3 amount, float time) where T : iTweenBase
    {
        T tween = target.GetComponent<T>();
        if (tween == null || tween.Done)
        {
            tween = target.AddComponent<T>();
            tween.Begin();
        }
        tween.Amount = amount;
        tween.Duration = time;
        tween.Elapsed = 0;
    }
}

public abstract class iTweenBase : MonoBehaviour
{
    internal Vector3 Amount;
    internal float Duration;
    internal float Elapsed;
    internal bool Done;

    internal abstract void Begin();
    // p runs from 0 to 1 over the time; at the end the first value is put back.
    protected abstract void Apply(float p, bool end);

    void Update()
    {
        if (Done)
            return;
        Elapsed += Time.deltaTime;
        Done = Elapsed >= Duration;
        Apply(Mathf.Clamp01(Elapsed / Duration), Done);
        if (Done)
            Destroy(this);
    }
}

public class iTweenPunchScale : iTweenBase
{
    Vector3 start;
    internal override void Begin() { start = transform.localScale; }
    // three swings that die away, ending on the start scale
    protected override void Apply(float p, bool end) { transform.localScale = end ? start : start + Amount * (Mathf.Sin(p * Mathf.PI * 6) * Mathf.Exp(-4 * p)); }
}

public class iTweenShakePosition : iTweenBase
{
    Vector3 start;
    internal override void Begin() { start = transform.localPosition; }
    protected override void Apply(float p, bool end)
    {
        Vector3 offset = new Vector3(Random.Range(-Amount.x, Amount.x), Random.Range(-Amount.y, Amount.y), Random.Range(-Amount.z, Amount.z));
        transform.localPosition = end ? start : start + offset * (1 - p);
    }
}
