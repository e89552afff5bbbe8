/*
 * Turns a fixed table of ten games into the JSON game list the lobby uses by default, with Chinese
 * names for CN and English names for every other code.
 */
using System.Collections.Generic;
using System.Linq;

namespace Host
{
    /// <summary>The lobby's default game lists (the Main scene's inspector text), one per language.</summary>
    public static class GameLists
    {
        // id, scene (the card's launch name), English name, Chinese name
        static readonly string[][] BuiltIn =
        {
            new[] { "1", "A1", "Fish Capture", "捕鱼" },
            new[] { "2", "A2", "Jet War", "飞机大战" },
            new[] { "3", "A3", "Alien Shoot", "外星人射击" },
            new[] { "4", "A4", "UFO Shoot", "UFO射击" },
            new[] { "5", "IN05", "Kill Target", "击杀目标" },
            new[] { "6", "BoxMenu", "Box Shooter", "射箱子" },
            new[] { "7", "WaveDefence", "Wave Defence", "守卫战" },
            new[] { "8", "Zombie", "Zombie", "僵尸" },
            new[] { "9", "Runner", "Runner", "跑酷" },
            new[] { "10", "Arena", "Robot Arena", "机器人竞技场" },
        };

        public static string Json(string language)
        {
            // Only "CN" selects column 3, so "JA" or "KO" gets the English name. Every entry has
            // an empty package, inner-game flag 1 and version 1.
            var items = BuiltIn.Select(g => Item(g[0], language == "CN" ? g[3] : g[2], g[1], "", "1", "1"));
            return "{\"data\":[" + string.Join(",", items) + "]}";
        }

        static string Item(string id, string name, string scene, string package, string inner, string version)
        {
            // Values go in unescaped, so they must hold no quotes or backslashes. For scene A1 the
            // icon is icons/A1.png, the large image images/A1.png and the URL scheme A1, and the
            // name fills both gameName and gameDetails.
            return "{\"isEnabled\":\"1\",\"gameId\":\"" + id + "\",\"gameName\":\"" + name + "\",\"gameDetails\":\"" + name +
                "\",\"gameIconUrl\":\"icons/" + scene + ".png\",\"gameMaxImgUrl\":\"images/" + scene + ".png\",\"iPhoneGameUrlScheme\":\"" + scene +
                "\",\"androidGamePackageName\":\"" + package + "\",\"iPhoneGameUrl\":\"\",\"androidGameUrl\":\"\",\"isInnerGame\":\"" + inner +
                "\",\"isUpdateIcon\":\"0\",\"gameVersion\":\"" + version + "\"}";
        }
    }
}
