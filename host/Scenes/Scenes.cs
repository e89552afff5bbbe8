using System;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>Marks a scene builder (a static method, optionally taking the scene's name).</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class SceneAttribute : Attribute { public readonly string Name; public SceneAttribute(string name) { Name = name; } }

    /// <summary>Marks a static method that registers prefabs under their Resources paths.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PrefabsAttribute : Attribute { }

    public static class Scenes
    {
        /// <summary>Build order: Main, the box game's two scenes (it loads build indices 1 and 2), then the others.</summary>
        public static readonly string[] Order =
        {
            "Main", "BoxMenu", "BoxGame", "IN11", "FishGame", "JetGame", "AlientGame", "AlientEnd", "UFOGame",
            "IN05", "Easy Mode", "Normal Mode", "Mid Mode", "Hard Mode", "Crazy Mode", "Hell Mode",
            "WaveDefence", "Zombie", "Runner", "Arena", "Effects",
        };

        public static void Register()
        {
            var methods = typeof(Scenes).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).ToList();
            foreach (var m in methods.Where(m => m.IsDefined(typeof(PrefabsAttribute)))) m.Invoke(null, null);
            foreach (var name in Order)
            {
                var m = methods.FirstOrDefault(x => x.GetCustomAttributes<SceneAttribute>().Any(a => a.Name == name));
                if (m == null) continue;
                var builder = m;
                SceneManager.Register(name, () => builder.Invoke(null, builder.GetParameters().Length == 1 ? new object[] { name } : null));
            }
        }
    }
}
