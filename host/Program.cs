/*
 * Starts the host, loads a first scene, then runs each line read from standard input as a shell
 * command until "quit" or end of input, and finally broadcasts OnApplicationQuit and stops the
 * host.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Setup.Start(Environment.GetEnvironmentVariable("GAMEHUB_DATA"));
            // Arguments are joined with spaces, so a scene name like Easy Mode needs no quotes;
            // with no arguments the lobby Main loads.
            string first = args.Length > 0 ? string.Join(" ", args) : "Main";
            SceneManager.Load(first, LoadSceneMode.Single);
            Console.WriteLine("loaded scene " + first + "; " + Shell.Help);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                Console.WriteLine(Shell.Run(line));
            }
            Engine.SendToAll("OnApplicationQuit");
            Setup.Stop();
            return 0;
        }
    }
}
