using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Similar to a timed object destructor, but this version
    /// uses a list to determine which objects to activate/deactivate/destroy.
    /// It can also reload the scene.
    /// </summary>
    public class TimedObjectActivator : MonoBehaviour
    {
        /// <summary>
        /// available actions are:
        /// activate - activates target objects
        /// deactivate - deactivates target objects
        /// destroy - destroys target objects
        /// reloadlevel - reloads the current level
        /// </summary>
        public enum Action
        {
            Activate,
            Deactivate,
            Destroy,
            ReloadLevel,
            Call,
        }

        /// <summary>
        /// An entry is an object/action pair, eg deactivate this object.
        /// there can be many entries in a list for one controller.
        /// </summary>
        [System.Serializable]
        public class Entry
        {
            public GameObject target;
            public Action action;
            public float delay;
        }

        [System.Serializable]
        public class Entries
        {
            public Entry[] entries;
        }

        public Entries entries = new Entries();

        void Awake()
        {
            // Each entry is scheduled on its own at Awake, so every delay counts from Awake and
            // not from the previous entry.
            foreach (Entry entry in entries.entries)
            {
                switch (entry.action)
                {
                    case Action.Activate:
                        StartCoroutine(Activate(entry));
                        break;
                    case Action.Deactivate:
                        StartCoroutine(Deactivate(entry));
                        break;
                    case Action.Destroy:
                        // Destroy takes the delay directly, so this action needs no coroutine.
                        Destroy(entry.target, entry.delay);
                        break;
                    case Action.ReloadLevel:
                        StartCoroutine(ReloadLevel(entry));
                        break;
                }
            }
        }

        private IEnumerator Activate(Entry entry)
        {
            // WaitForSeconds runs on scaled time, so a timeScale of 0 holds these actions back.
            yield return new WaitForSeconds(entry.delay);
            entry.target.SetActive(true);
        }

        private IEnumerator Deactivate(Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            entry.target.SetActive(false);
        }

        private IEnumerator ReloadLevel(Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            // Reloads the scene at load index 0, looked up by its name.
            SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
        }

     }
}
