/*
 * Quit pop-up handlers: cancel closes QuitPanel through UIManager, and confirm ends the
 * application.
 */
using BelmeDor;
using UnityEngine;

namespace BelmeDor
{
    public class ClickFunctions : MonoBehaviour
    {

        public void ClickPopCancel()
        {
            UIManager.Instance.Close<QuitPanel>(PanelName.QuitPanel);
        }

        public void ClickPopConfirm()
        {
            Application.Quit();
        }
    }
}
