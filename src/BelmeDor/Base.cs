/*
 * Base class for MonoBehaviours that need the framework. Each protected property asks the
 * AppFacade singleton for its manager on first read and caches the result in a private field, so
 * later reads skip the lookup. The lookups use ManagerName keys and return whatever
 * AppFacade.StartUp registered under those names. The cache is tested against null, so a null
 * result is looked up again on the next read.
 */
using UnityEngine;

namespace BelmeDor {
    public class Base : MonoBehaviour
    {
        private AppFacade m_Facade;
        protected AppFacade facade
        {
            get
            {
                if (m_Facade == null)
                {
                    m_Facade = AppFacade.Instance;
                }
                return m_Facade;
            }
        }

        private ResourceManager m_ResMgr;
        protected ResourceManager ResManager
        {
            get
            {
                if (m_ResMgr == null)
                {
                    // Goes through facade, so the AppFacade singleton is created here if nothing
                    // has created it yet.
                    m_ResMgr = facade.GetManager<ResourceManager>(ManagerName.Resource);
                }
                return m_ResMgr;
            }
        }

        private SoundManager m_SoundMgr;
        protected SoundManager SoundManager
        {
            get
            {
                if (m_SoundMgr == null)
                {
                    m_SoundMgr = facade.GetManager<SoundManager>(ManagerName.Sound);
                }
                return m_SoundMgr;
            }
        }

        private UIManager m_UIMgr;
        protected UIManager UIManager
        {
            get
            {
                if (m_UIMgr == null)
                {
                    m_UIMgr = facade.GetManager<UIManager>(ManagerName.UI);
                }
                return m_UIMgr;
            }
        }

        private GameManager m_GameMgr;
        protected GameManager GameManager
        {
            get
            {
                if (m_GameMgr == null)
                {
                    m_GameMgr = facade.GetManager<GameManager>(ManagerName.Game);
                }
                return m_GameMgr;
            }
        }
    }
}
