/*
 * Runs delayed or conditional callbacks as coroutines on one shared component. The component is
 * created on first use, on a new GameObject named after the class, so static callers need no scene
 * object of their own. Each public method starts a coroutine and returns at once; the callback
 * runs later on the main thread.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class DelayInvoke : MonoBehaviour
{
	public delegate bool BooleanAction(object arg = null);
    private static DelayInvoke instance;

    public static DelayInvoke Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed host as null, so a new host is
            // made in that case too.
            if (instance == null)
            {
                Initlization();
            }
            return instance;
        }
    }

    public static void InvokeCall(float delayTime, Action callback = null)
    {
        Instance.StartCoroutine(Instance.DelayCall(delayTime, callback));
    }

    public static void WaitForFunc(Func<bool> func, Action callback)
    {
        Instance.StartCoroutine(instance.WaitForFunctionCompelet(func, callback));
    }

    public static void ShowTimerMsg(int second, Action callback)
    {
        Instance.StartCoroutine(Instance.ShowTimer(second, callback));
    }

    private static void Initlization()
    {
        instance = new GameObject(typeof (DelayInvoke).Name).AddComponent<DelayInvoke>();
    }

    private IEnumerator DelayCall(float delayTime, Action callback)
    {
        yield return new WaitForSeconds(delayTime);
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// WaitUntil polls func once per frame, so callback runs on the first frame that func returns
    /// true.
    /// </summary>
    private IEnumerator WaitForFunctionCompelet(Func<bool> func, Action callback)
    {
        yield return new WaitUntil(func);
        callback();
    }

    /// <summary>
    /// For second = 3 this waits 2 s, then shows 3, 2 and 1 one second apart, and calls back about
    /// 5 s after the start.
    /// </summary>
    private IEnumerator ShowTimer(int second, Action callback)
    {
        yield return new WaitForSeconds(2);
        for (int i = 0; i < second; i++)
        {
            SystemInfoManager.ShowMsg((second - i).ToString(), 50);
            yield return new WaitForSeconds(1);
        }
        callback();
    }
}
