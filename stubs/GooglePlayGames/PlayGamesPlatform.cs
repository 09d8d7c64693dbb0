// Stand-in for the Play Games plugin's platform (GooglePlayGames.PlayGamesPlatform): activating it
// makes UnityEngine.Social the Play Games platform, which here is the local Social stand-in.
using System;

namespace GooglePlayGames
{
    public static class PlayGamesPlatform
    {
        public static void Activate()
        {
            Console.WriteLine("[PlayGames] activated");
        }
    }
}
