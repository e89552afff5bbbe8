/*
 * Tracks a Bluetooth gun's link and trigger by polling GameFactory in Update, and gives gameplay
 * press and hold queries through the static Instance. A connection state of 2 counts as connected.
 * When the link is neither connected nor being retried, Update starts Checking. Checking tears the
 * link down once, then reinitialises it every ten seconds until state 2 appears. With isTest true,
 * TestState and mouse or touch input stand in for the device.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BelmeDor
{
    public class BluetoothManager : MonoBehaviour
    {
        /// <summary>
        /// Replaces the device's connection state only while isTest is true.
        /// </summary>
        public int TestState = 2; //模拟连接状态
        private bool isTest = false; //true有问题，false才是真的

        private bool m_Connectting;
        public bool IsConnectted {
            get { return m_ConnectState == 2; }
        }
        public bool Connectting {
            get { return m_Connectting; }
        }
        
        public static BluetoothManager Instance;

        private int m_GunButtonState;
        private int m_LastGunButtonState;
        private bool m_ButtonChanged = false;

        private int m_ConnectState;
        private int m_LastConnectState;

        /// <summary>
        /// Set when the state leaves 2, for example going from 2 to 0; cleared when Checking sees
        /// the link return.
        /// </summary>
        private bool m_OffConnected;

        public bool OnButtonDown()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                return true;
            }
            // Update resets m_ButtonChanged at its start, so this is true only in the frame the
            // trigger becomes 1, and only for components that read it after this Update runs.
            bool buttonState = m_GunButtonState == 1 && m_ButtonChanged;
            return isTest ? Input.GetMouseButtonDown(2) : buttonState;
        }

        public bool OnButton()
        {
            if (Input.GetKey(KeyCode.Z))
            {
                return true;
            }
            return isTest ?  (Input.touchCount > 0||Input.GetMouseButton(2)) : m_GunButtonState == 1;
        }

        void Awake()
        {
            Instance = this;
            m_ConnectState = 0;
            m_GunButtonState = 0;
        }

        void Update()
        {
            m_ButtonChanged = false;

            m_LastConnectState = m_ConnectState;
            int connestat = GameFactory.Instance.getBleConnState();
            m_ConnectState = isTest ? TestState : connestat;

            if (m_LastConnectState!=m_ConnectState && m_LastConnectState == 2) {
                m_OffConnected = true;
            }

            m_LastGunButtonState = m_GunButtonState;

            int buttonState= GameFactory.Instance.getBleEvent ();
            if (Input.GetKey (KeyCode.X)) {
                buttonState = 1;
            }
            m_GunButtonState = isTest ? 1 : buttonState;
            
            if (m_LastGunButtonState != m_GunButtonState)
            {
                m_ButtonChanged = true;
            }
            KeepCheckState();
        }
        
        void KeepCheckState()
        {
            if (!IsConnectted && !m_Connectting)
            {
                StartCoroutine(Checking());
            }
        }

        IEnumerator Checking()
        {
            DestroyInit();
            m_Connectting = true;

            int checkGapTime = 10;
            // Starting at the full gap makes the first pass call StartInit(10000) at once; after
            // that it repeats each time ten more seconds of frame time build up.
            float timeCount = checkGapTime;
            while (!IsConnectted)
            {
                if (timeCount >= checkGapTime)
                {
                    timeCount -= checkGapTime;
                    StartInit(checkGapTime * 1000);
                }
                timeCount += Time.deltaTime;

                yield return null;
            }
            m_Connectting = false;
            m_OffConnected = false;
        }

        private void StartInit(long time)
        {
            if (isTest)
            {
                return;
            }

            GameFactory.Instance.init(time);
        }

        private void DestroyInit()
        {
            if (isTest)
            {
                return;
            }

            GameFactory.Instance.destoryInit();
        }
    }
}
