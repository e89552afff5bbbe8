/*
 * Lazy MonoBehaviour singleton: Instance creates a GameObject named after T and adds T when no
 * live instance exists, which Unity's null check also reports after destruction; DestroyGame drops
 * the reference and destroys that object.
 */
using UnityEngine;

namespace BelmeDor
{
    public class SingleClass<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;
        private static GameObject _obj;
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _obj = new GameObject();
                    _obj.name = typeof(T).ToString();
                    _instance = _obj.AddComponent<T>();
                }
                return _instance;
            }
        }

        public static void DestroyGame()
        {
            _instance = null;
            Destroy(_obj);
        }

    }
}
