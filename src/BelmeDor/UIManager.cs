/*
 * Shows and hides UI panels by PanelName, keeping each panel's GameObject for reuse instead of
 * destroying it. ShowPanel takes a panel from the pool or instantiates its prefab from
 * Resources/UI, parents it under GuiCamera/Panel and calls its Init; Close calls the panel's
 * OnDestroy, parks it inactive under the PanelPool from GameManager and moves its entry to the
 * pool dictionary. Each name sits in at most one of showingPanels and panelsInPool.
 */
using BelmeDor;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace BelmeDor
{
    public class UIManager : Manager {
        //单例
        public static UIManager Instance {
            get {
                return AppFacade.Instance.GetManager<UIManager>(ManagerName.UI);
            }
        }

        //脚本中声明的节点
        private Transform m_UIRoot; //UI根节点
        private Transform m_PanelRoot; //面板根节点
        private Transform m_PopPanelRoot; //弹窗节点
        private Transform m_HubPanelRoot; //HUB界面
        private Transform m_PanelPool; //面板池

        //面板池集合
        private Dictionary<PanelName, GameObject> panelsInPool = new Dictionary<PanelName, GameObject>();
        
        //正在显示的面板集合
        private Dictionary<PanelName, GameObject> showingPanels = new Dictionary<PanelName, GameObject>();
        



        //唤醒
        private void Awake()
        {
            m_UIRoot = GameObject.Find("Canvas").transform;
            if (m_UIRoot == null)
            {
                Debug.LogError("UIRoot is null!");
                return;
            }

            // Every panel is parented here; the pop-up and hub roots are looked up but ShowPanel
            // does not use them.
            m_PanelRoot = m_UIRoot.Find("GuiCamera/Panel");
            if (m_PanelRoot == null)
            {
                Debug.LogError("PanelRoot is null!");
                return;
            }

            m_PopPanelRoot = m_UIRoot.Find("GuiCamera/PopPanel");
            if (m_PopPanelRoot == null)
            {
                Debug.LogError("PopPanelRoot is null!");
                return;
            }

            m_HubPanelRoot = m_UIRoot.Find("GuiCamera/HubPanel");
            if (m_HubPanelRoot == null)
            {
                Debug.LogError("HubPanelRoot is null!");
                return;
            }
          
            // Depends on GameManager being reachable through AppFacade when this Awake runs.
            m_PanelPool = GameManager.Instance.CreatePool("PanelPool");
            if (m_HubPanelRoot == null)
            {
                Debug.LogError("PanelPool Creat Failed!!");
                return;
            }
        }
        
        /// <summary>
        /// 显示界面
        /// </summary>
        /// <param name="pName"></param>
        /// <returns>返回界面脚本，可以调用脚本方法</returns>
        public T ShowPanel<T>(PanelName pName) where T : Panel
        {
            GameObject showPanel = null;
            //已经在显示
            if (showingPanels.TryGetValue(pName, out showPanel))
            {
                Debug.Log(pName + " is showing!");
                // A panel already showing is not shown twice; the caller gets null and must handle
                // it.
                return null;
            }
            //说明这个界面在缓存池 没有在显示
            if (panelsInPool.TryGetValue(pName, out showPanel))
            {
                // Pooled panels are reset to the parent's origin and unit scale before reuse.
                showPanel.transform.SetParent(m_PanelRoot);
                showPanel.transform.localPosition = Vector3.zero;
                showPanel.transform.localScale = Vector3.one;

                showPanel.SetActive(true);
                //所有面板已从缓存池删除
                panelsInPool.Remove(pName);
            }
            else
            {
                // The prefab path is UI/ plus the enum name, e.g. UI/MainPanel.
                GameObject prefab = Resources.Load<GameObject>("UI/" + pName.ToString());
                showPanel = GameObject.Instantiate(prefab);
                showPanel.transform.SetParent(m_PanelRoot);
                showPanel.transform.localPosition = Vector3.zero;
                showPanel.transform.localScale = Vector3.one;
            }
            // Recorded as showing before the Panel check, so a prefab without a Panel stays
            // registered while null is returned.
            showingPanels.Add(pName, showPanel);

            Panel panel = showPanel.GetComponent<Panel>();
            if (panel == null)
            {
                Debug.LogError(pName + " don`t have Panel Script!!!!");
                return null;
            }

            // Init runs on every show, pooled or new; the cast that follows throws if the script
            // is not a T.
            panel.Init();
           
            //返回脚本，方便直接调用脚本中的方法
            return (T)panel; 
        }


        /// <summary>
        /// 关闭界面 加载缓存池
        /// </summary>
        /// <param name="pName"></param>
        public void Close<T> (PanelName pName) where T : Panel
        {
            GameObject closePanel = null;
            // Closing a panel that is not showing does nothing.
            if (showingPanels.TryGetValue(pName, out closePanel))
            {
                Panel panel = closePanel.GetComponent<Panel>();
                // The panel's OnDestroy runs as a close hook here, while the GameObject itself
                // survives for reuse.
                panel.OnDestroy();

                closePanel.transform.SetParent(m_PanelPool);
                closePanel.SetActive(false);

                showingPanels.Remove(pName);
                panelsInPool.Add(pName, closePanel);
            }
        }

        /// <summary>
        /// 拿到正在显示的面板控制脚本
        /// </summary>
        /// <param name="pName"></param>
        public T GetPanel<T>(PanelName pName) where T : Panel
        {
            // Returns null for a panel not showing; unlike ShowPanel it neither creates nor
            // initializes one.
            GameObject showPanel = null;
            //已经在显示
            if (!showingPanels.TryGetValue(pName, out showPanel))
            {
                Debug.Log(pName + " is not showing!");
                return null;
            }

            Panel panel = showPanel.GetComponent<Panel>();
            return (T)panel;
        }


    }
}
