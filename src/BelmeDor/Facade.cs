using UnityEngine;
using System.Collections.Generic;

namespace BelmeDor
{
    /// <summary>
    /// Framework base of AppFacade: keeps the managers by name. The managers are components on the
    /// scene object "GameManager", looked up on each AddManager so a reloaded hub scene's new object
    /// is used.
    /// </summary>
    public class Facade
    {
        //管理器集合
        private Dictionary<string, Manager> m_Managers = new Dictionary<string, Manager>();

        public Facade()
        {
            InitFramework();
        }

        protected virtual void InitFramework()
        {
        }

        /// <summary>
        /// 添加管理器
        /// AddComponent runs the manager's Awake at once, so it is stored before the next one is
        /// added. A name already in use is replaced.
        /// </summary>
        public void AddManager<T>(string name) where T : Manager
        {
            GameObject managerObj = GameObject.Find("GameManager");
            T manager = managerObj.AddComponent<T>();
            m_Managers[name] = manager;
        }

        /// <summary>
        /// 获取管理器，没有时返回默认值
        /// </summary>
        public T GetManager<T>(string name) where T : Manager
        {
            Manager manager = null;
            if (!m_Managers.TryGetValue(name, out manager))
            {
                return default(T);
            }
            return (T)manager;
        }
    }
}
