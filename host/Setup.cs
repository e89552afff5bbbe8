/*
 * Prepares the process before any scene loads. It finds the project root by Game.csproj, points
 * Resources at every top-level folder's Resources subfolder, and sets the persistent data folder.
 * It then starts a loopback HTTP server over stubs/cdn once and registers the scenes. Stop shuts
 * the server and clears it, so a later Start opens a new one.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Puts the player together: the project's Resources folders, the data folder for player prefs
    /// and downloads, the content server stand-in (stubs/cdn served on loopback) and the scenes in
    /// build order.
    /// </summary>
    public static class Setup
    {
        public static string Root { get; private set; }
        public static string CdnUrl { get; private set; }
        static HttpListener listener;

        public static void Start(string dataPath)
        {
            Root = FindRoot();
            Engine.Reset();
            Resources.Roots.Clear();
            // The list is cleared first so repeated Start calls do not pile up roots; only
            // subfolders that really have a Resources folder are added.
            Resources.Roots.AddRange(Directory.GetDirectories(Root).Select(d => Path.Combine(d, "Resources")).Where(Directory.Exists));
            Application.persistentDataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "gamehub");
            Directory.CreateDirectory(Application.persistentDataPath);
            if (listener == null) StartCdn();
            Scenes.Register();
        }

        public static void Stop() { listener?.Stop(); listener = null; }

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Game.csproj"))) dir = dir.Parent;
            if (dir == null) throw new InvalidOperationException("Game.csproj not found above " + AppContext.BaseDirectory);
            return dir.FullName;
        }

        // Serves the files of stubs/cdn on a free loopback port; "$CDN$" in a JSON file is this server's address.
        static void StartCdn()
        {
            var folder = Path.Combine(Root, "stubs", "cdn");
            // The first port depends on the process id, so id 4321 starts at 18321; a port that
            // fails to start is closed and the next one is tried.
            for (int port = 18000 + Environment.ProcessId % 1000; ; port++)
            {
                listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try { listener.Start(); CdnUrl = "http://127.0.0.1:" + port + "/"; break; }
                catch (HttpListenerException) { listener.Close(); }
            }
            // The thread keeps its own reference, so Stop nulling listener does not reach it;
            // after Stop, GetContext throws and the thread returns.
            var l = listener;
            new Thread(() =>
            {
                while (l.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = l.GetContext(); } catch { return; }
                    // Only existing files whose full path starts with the cdn folder are sent; any
                    // other request gets 404.
                    var file = Path.GetFullPath(Path.Combine(folder, ctx.Request.Url.AbsolutePath.TrimStart('/')));
                    if (file.StartsWith(folder) && File.Exists(file))
                    {
                        var bytes = File.ReadAllBytes(file);
                        // JSON files are reread as text so that "$CDN$" becomes CdnUrl;
                        // "$CDN$icons/A1.png" turns into the server address followed by
                        // icons/A1.png.
                        if (file.EndsWith(".json")) bytes = System.Text.Encoding.UTF8.GetBytes(File.ReadAllText(file).Replace("$CDN$", CdnUrl));
                        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    else ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }
    }
}
