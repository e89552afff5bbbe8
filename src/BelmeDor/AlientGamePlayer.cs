/*
 * Drives the GunShooter found on the same GameObject in Start: every frame its Shooting flag is
 * true while the middle mouse button or the Bluetooth button is held.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace BelmeDor {
    public class AlientGamePlayer : MonoBehaviour
    {
        public GunShooter gunShooter;

        void Start()
        {
            gunShooter = GetComponent<GunShooter>();
        }

        void Update()
        {
            //蓝牙左键或者鼠标中键
            gunShooter.Shooting = Input.GetMouseButton(2) || BluetoothManager.Instance.OnButton();
        }
    }
}
