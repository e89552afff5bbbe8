// Stand-in for the Umeng analytics plugin: only the calls UmengManager makes. There is no service;
// each call is recorded in Calls (name and arguments, e.g. "SetLogEnabled(False)") for tests to read.
using System.Collections.Generic;

namespace Umeng
{
    public static class Analytics
    {
        public static List<string> Calls = new List<string>();

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Calls.Add("StartWithAppKeyAndChannelId(" + appKey + ", " + channelId + ")");
        }

        public static void SetLogEnabled(bool value)
        {
            Calls.Add("SetLogEnabled(" + value + ")");
        }

        public static void onPause()
        {
            Calls.Add("onPause()");
        }

        public static void onResume()
        {
            Calls.Add("onResume()");
        }

        public static void onKillProcess()
        {
            Calls.Add("onKillProcess()");
        }
    }
}
