using System;
using System.IO;
using System.Linq;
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
        }

        protected void Load(string scene) { SceneManager.Load(scene, LoadSceneMode.Single); }
        protected string Run(string line) { return Shell.Run(line); }
        protected GameObject Obj(string path) { return Shell.Resolve(path); }
        protected T Get<T>(string path) where T : Component { return Obj(path).GetComponent<T>(); }

        public void Dispose()
        {
            Engine.Reset();
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }
    }
}
