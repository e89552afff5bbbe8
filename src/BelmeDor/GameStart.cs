using UnityEngine;

namespace BelmeDor
{
    /// <summary>
    /// Starts the framework when the hub scene loads. Sits on the "GameManager" object.
    /// </summary>
    public class GameStart : MonoBehaviour
    {
        void Awake()
        {
            AppFacade.Instance.StartUp();
        }
    }
}
