using UnityEngine;

namespace BelmeDor
{
    /// <summary>
    /// Base of every UI panel. UIManager calls Init on each show and OnDestroy on each close.
    /// </summary>
    public class Panel : MonoBehaviour
    {
        public virtual void Init()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }
}
