/*
 * Extension helpers that clear a Transform's children and fetch a child GameObject by index.
 */
using UnityEngine;

//扩展方法 Extension Method 所在类必须是static
public static class nTools
{
    public static void DestroyChildren(this Transform t)
    {
        while (t.childCount > 0)
        {
            var child = t.GetChild(0);
            // Destroy is deferred in play mode, so detaching first drops childCount now and lets
            // the loop end. Edit mode needs DestroyImmediate.
            child.SetParent(null);
            if (Application.isPlaying)
                Object.Destroy(child.gameObject);
            else
                Object.DestroyImmediate(child.gameObject);
        }
    }

    public static GameObject GetChild(this GameObject go, int index)
    {
        return go.transform.GetChild(index).gameObject;
    }
}
