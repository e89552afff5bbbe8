/*
 * Notes：1
 * 框架的总门面，要使用任何框架下的功能，只需要获取AppFacade的实例instance即可
 */

namespace BelmeDor {
    public class AppFacade : Facade
    {
        /// <summary>
        /// Backing field for Instance. It is public, so any code that assigns it changes the object
        /// that every later Instance read returns.
        /// </summary>
        public static AppFacade _instance;

        public AppFacade()
        {
        }

        /// <summary>
        /// Created on the first read, with no locking, and kept for the rest of the run.
        /// </summary>
        public static AppFacade Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AppFacade();
                }
                return _instance;
            }
        }

        protected override void InitFramework()
        {
            base.InitFramework();
        }

        //业务逻辑启动
        public void StartUp()
        {
            //加载管理器
            Instance.AddManager<GameManager>(ManagerName.Game);
            // These registrations use the ManagerName keys that Base's accessors look up, so
            // StartUp must run before any Base subclass reads its UIManager, SoundManager,
            // ResourceManager or GameManager property.
            Instance.AddManager<UIManager>(ManagerName.UI);
            Instance.AddManager<SoundManager>(ManagerName.Sound);

            Instance.AddManager<ResourceManager>(ManagerName.Resource);
        }

    }

    /// <summary>
    /// String keys under which managers are registered and fetched; the shown code registers only
    /// Game, UI, Sound and Resource.
    /// </summary>
    public class ManagerName
    {
        public const string Lua = "LuaManager";
        public const string Game = "GameManager";
        public const string Bluetooth = "Bluetooth";
        public const string Timer = "TimeManager";
        public const string Sound = "SoundManager";
        public const string Panel = "PanelManager";
        public const string Network = "NetworkManager";
        public const string Resource = "ResourceManager";
        public const string Thread = "ThreadManager";
        public const string UI = "UIManager";
    }
}
