/*
 * Hands out ad-watch rewards from a per-user stack. When the stack runs dry it is refilled with a
 * shuffled copy of the template, so each run of eight claims pays 150 seven times and 300 once, in
 * random order. Claim also records the time of the watch, which TimeSinceLastWatched measures
 * against.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AdRewardSystem : MonoBehaviour
{
    private static AdRewardSystem Instance;

    private static int lastWatched;

    /// <summary>
    /// lastWatched is static and starts at 0, so before any Claim in this run the result equals the
    /// current timestamp.
    /// </summary>
    public static int TimeSinceLastWatched
    {
        get
        {
            return Obdevel.Utils.Timestamp () - lastWatched;
        }
    }

    private static int[] adRewardTemplate = {
        150, 150, 150, 150, 150, 150, 150, 300
    };

    private void Awake ()
    {
        if (Instance == null)
        {
            Instance = this;
            NotificationSystem.Subscribe (this);
        }
    }

    public static int Claim ()
    {
        lastWatched = Obdevel.Utils.Timestamp ();
        int reward = 0;

        if (Game.User.m_adRewardStack.Count == 0)
        {
            NewAdRewardStack ();
        }

        reward = Game.User.m_adRewardStack[0];
        Game.User.m_adRewardStack.RemoveAt (0);
        Game.User.AddCurrency (reward);
        Game.User.m_adRewardCounter++;

        return reward;
    }

    public static void NewAdRewardStack ()
    {
        System.Random rnd = new System.Random ();
        // Sorting by a fresh random key per element shuffles the eight template values. Clear then
        // drops any leftovers before the refill.
        int[] new_reward_stack = adRewardTemplate.OrderBy (x => rnd.Next ()).ToArray();
        Game.User.m_adRewardStack.Clear ();
        Game.User.m_adRewardStack.AddRange (new_reward_stack);
    }
}
