using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Tests
{
    /// <summary>Starts the player on a fresh data folder and drives it with the host's typed commands.</summary>
    public abstract class Play : IDisposable
    {
        protected readonly string Data = Path.Combine(Path.GetTempPath(), "gamehub-test-" + Guid.NewGuid().ToString("N"));
        protected readonly System.Collections.Generic.List<string> Logs = new System.Collections.Generic.List<string>();

        protected Play()
        {
            Setup.Start(Data);
            Engine.Log = Logs.Add;
            // the texts the tests expect are English ones, whatever the machine's language
            Language("en-US");
        }

        /// <summary>The machine's language (Application.systemLanguage follows it), as at a new start: the language table is read again.</summary>
        protected static void Language(string culture)
        {
            CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(culture);
            typeof(LocalizationManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        protected void Load(string scene) { SceneManager.Load(scene, LoadSceneMode.Single); }
        protected string Run(string line) { return Shell.Run(line); }
        protected GameObject Obj(string path) { return Shell.Resolve(path); }
        protected T Get<T>(string path) where T : Component { return Obj(path).GetComponent<T>(); }
        protected string Text(string path) { return Get<UnityEngine.UI.Text>(path).text; }

        protected const string Panels = "Canvas/GuiCamera/Panel/";
        protected const string Pop = Panels + "CompletePopPanel(Clone)/";

        /// <summary>The lobby loads the AR hub on top of itself, as its cards A1..A4 do (passdata from no earlier card).</summary>
        protected void EnterHub(string card, int frames = 5)
        {
            MainControl.passdata = null;
            Load("Main");
            Run("tick 10");
            Run("call MainControl MainControl.loadScene " + card);
            Run("tick " + frames);
        }

        public void Dispose()
        {
            Engine.Reset();
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }
    }
}
