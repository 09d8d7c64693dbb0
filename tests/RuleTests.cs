// Rules behind skins and the minigame, localization, the carousel, the blur and the number and
// time formats.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : GameTest
{
    static HashSet<int> Draws(bool p_new, bool p_miniGameOnly)
    {
        return new HashSet<int>(Enumerable.Range(0, 300).Select(i => RandomSkin.GetRandom(p_new, p_miniGameOnly).m_id));
    }

    // Owned and unowned pools, the MiniGame-only draw, and m_skins[0] for an empty pool.
    [Fact]
    public void RandomSkin_DrawsFromOwnedNewAndMiniGamePools()
    {
        Game.User.m_skins = new List<int> { 2, 5, 33 };
        Assert.Equal(new[] { 2, 5, 33 }, Draws(false, false).OrderBy(i => i));
        HashSet<int> unowned = Draws(true, false);
        Assert.Empty(unowned.Intersect(Game.User.m_skins));
        Assert.True(unowned.Count > 10);
        Assert.Equal(new[] { 2, 5 }, Draws(false, true).OrderBy(i => i));
        Assert.Equal(new[] { 1, 3, 4, 6, 7, 8, 9 }, Draws(true, true).OrderBy(i => i));

        Game.User.m_skins = Enumerable.Range(1, 9).ToList();
        Assert.Equal(new[] { 1 }, Draws(true, true));
        Game.User.m_skins = new List<int> { 33 };
        Assert.Equal(new[] { 1 }, Draws(false, true));
    }

    static MinigameSystem OpenMinigame(int p_skins, int p_minigameCount, params int[] p_extra)
    {
        Game.User.m_skins = new List<int> { 1 }.Concat(p_extra).ToList();
        Game.User.m_skins.AddRange(Enumerable.Range(1000, p_skins - Game.User.m_skins.Count));
        Game.User.m_minigameCount = p_minigameCount;
        Game.User.m_currency = 5000;
        LoadMinigame();
        Assert.Equal(4500, Game.User.m_currency);
        return Find<MinigameSystem>();
    }

    // Slots by skins owned (<=1: slot 3; <=10: 2-4; <=30: 1-4; more: all five); the slots of
    // the new-skin template draw unowned MiniGame skins, the others owned ones (here skin 1).
    [Fact]
    public void Minigame_SlotsBySkinsOwned()
    {
        var cases = new[]
        {
            (skins: 1, count: 0, slots: "3", fresh: "3"),
            (skins: 2, count: 0, slots: "234", fresh: "24"),
            (skins: 10, count: 6, slots: "234", fresh: "2"),
            (skins: 11, count: 1, slots: "1234", fresh: "4"),
            (skins: 30, count: 0, slots: "1234", fresh: "3"),
            (skins: 31, count: 34, slots: "12345", fresh: "2"),
        };
        foreach (var c in cases)
        {
            MinigameSystem system = OpenMinigame(c.skins, c.count);
            Assert.Equal(c.slots.Length, Object.FindObjectsOfType(typeof(MinigameSkin)).Length);
            Assert.Equal(c.slots, string.Concat(system.m_skins.Select(s => s.name.Substring(4)).OrderBy(n => n)));
            string fresh = string.Concat(system.m_skins.Where(s => !Game.User.m_skins.Contains(s.m_setting.m_id))
                .Select(s => s.name.Substring(4)).OrderBy(n => n));
            Assert.Equal(c.fresh, fresh);
            Assert.All(system.m_skins, s => Assert.Equal(Availability.MiniGame, s.m_setting.m_availability));
            Assert.All(system.m_skins.Where(s => !c.fresh.Contains(s.name.Substring(4))), s => Assert.Equal(1, s.m_setting.m_id));
        }
    }

    /// The skins stand still; the hook swings until it is over the slot, as a player times the tap.
    static void DiveOnto(MinigameSystem p_system, string p_slot)
    {
        Transform slot = p_system.m_skins.Find(s => s.name == p_slot).m_transform;
        Seconds(1.1f);
        for (int i = 0; i < 600 && Mathf.Abs(p_system.m_hook.position.x - slot.position.x) > 1f; i++)
        {
            Frames(1);
        }
        p_system.TriggerDive();
        Seconds(3f);
    }

    // An owned catch offers the retry (pay or ad, free with skin 34) once per round, then the
    // popup.
    [Fact]
    public void Minigame_RetryChoiceOnOwnedCatch()
    {
        float min = MinigameSystem.MinigameItemSpeedMin, max = MinigameSystem.MinigameItemSpeedMax;
        MinigameSystem.MinigameItemSpeedMin = MinigameSystem.MinigameItemSpeedMax = 0f;
        try
        {
            // Skins 1-9: every slot shows an owned skin.
            MinigameSystem system = OpenMinigame(9, 0, 2, 3, 4, 5, 6, 7, 8, 9);
            DiveOnto(system, "Slot3");
            Assert.True(system.m_retry.activeSelf);
            Assert.True(system.m_retryButtons.activeSelf);
            Assert.False(system.m_retryFree.activeSelf);
            Assert.Equal(1, Game.User.m_minigameFailCount);
            Assert.Null(Find<SkinSelection>());
            system.RetryPay();
            Frames(1);
            Assert.False(system.m_retry.activeSelf);
            Assert.Equal(4000, Game.User.m_currency);
            Assert.Equal(2, system.m_skins.Count);

            system = OpenMinigame(10, 0, 2, 3, 4, 5, 6, 7, 8, 9, 34);
            DiveOnto(system, "Slot3");
            Assert.True(system.m_retryFree.activeSelf);
            Assert.False(system.m_retryButtons.activeSelf);
            system.RetryFree();
            Frames(1);
            Assert.Same(Game.Data.m_hookIconDouble, system.m_hookIcon.sprite);
            Assert.Equal(4500, Game.User.m_currency);

            // The retry is used: the next owned catch shows the popup.
            DiveOnto(system, system.m_skins[0].name);
            Assert.False(system.m_retry.activeSelf);
            Assert.NotNull(Find<SkinSelection>());
            Assert.Equal(2, Game.User.m_minigameFailCount);
        }
        finally
        {
            MinigameSystem.MinigameItemSpeedMin = min;
            MinigameSystem.MinigameItemSpeedMax = max;
        }
    }

    // An empty or missing key has no string, and GetStringForKey gives "" for it.
    [Fact]
    public void Language_EmptyKeyGivesEmptyString()
    {
        Assert.Equal("", LanguageManager.GetStringForKey(""));
        Assert.Equal("", LanguageManager.GetStringForKey(null));
        Assert.False(LanguageManager.HasStringForKey(""));
        Assert.False(LanguageManager.HasStringForKey("no.such.key"));
        Assert.True(LanguageManager.HasStringForKey("title.mission"));
    }

    // The carousel opens on the selected skin's page; a drag lands on the nearest page.
    [Fact]
    public void ScrollSnap_PageLookup()
    {
        Game.User.m_skinSelected = 4;
        Named("CollectionScreen").SetActive(true);
        Frames(2);
        HorizontalScrollSnap snap = Find<HorizontalScrollSnap>();
        Assert.Equal(4, snap.CurrentPage);
        Drag(-140f);
        Assert.Equal(4, snap.CurrentPage);
        Drag(-20f);
        Assert.Equal(5, snap.CurrentPage);
        Assert.Equal("Goldfish", Named("CollectionSkinName").GetComponent<Text>().text);
        Drag(100000f);
        Assert.Equal(0, snap.CurrentPage);
        Assert.Equal(0, snap.CurrentScreen());
        snap.GoToScreen(Game.Data.m_skins.Count);
        Assert.Equal(Game.Data.m_skins.Count, snap.CurrentScreen());
    }

    static Color FrozenMultiplyColor(BlurBrightness p_blur)
    {
        var material = (Material)typeof(BlurBrightness).GetField("_blurMaterial", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p_blur);
        return material.GetColor("_MultiplyColor");
    }

    // Desaturate greys and dims to 90%, Dark dims to 85%, Normal is neutral; NoBlur stops.
    // Another mode while blurred freezes a new frame in its colours.
    [Fact]
    public void Blur_ModeColours()
    {
        BlurBrightness blur = Camera.main.GetComponent<BlurBrightness>();
        BlurSystem.BlurScreen(BlurMode.Desaturate);
        Assert.True(blur.enabled);
        Assert.Equal(1f, blur.m_desaturate);
        Assert.Equal(new Color(.9f, .9f, .9f, .9f), blur.m_multiplyColor);
        Assert.Equal(Color.black, blur.m_addColor);
        Frames(1);
        Assert.Equal(new Color(.9f, .9f, .9f, .9f), FrozenMultiplyColor(blur));

        BlurSystem.BlurScreen(BlurMode.Dark);
        Assert.Equal(0f, blur.m_desaturate);
        Assert.Equal(new Color(.85f, .85f, .85f, .85f), blur.m_multiplyColor);
        Frames(1);
        Assert.True(blur.enabled);
        Assert.Equal(new Color(.85f, .85f, .85f, .85f), FrozenMultiplyColor(blur));

        BlurSystem.BlurScreen(BlurMode.Normal);
        Assert.Equal(0f, blur.m_desaturate);
        Assert.Equal(Color.white, blur.m_multiplyColor);

        BlurSystem.BlurScreen(BlurMode.NoBlur);
        Assert.False(blur.enabled);
    }

    // FormatNumber groups by three with spaces, sign kept; FormatTime switches unit at 60 s
    // and 1 h and drops whole days.
    [Fact]
    public void Utils_FormatNumberAndTimeEdges()
    {
        Assert.Equal("7", Obdevel.Utils.FormatNumber(7));
        Assert.Equal("999", Obdevel.Utils.FormatNumber(999));
        Assert.Equal("1 000", Obdevel.Utils.FormatNumber(1000));
        Assert.Equal("99 999 999", Obdevel.Utils.FormatNumber(99999999));
        Assert.Equal("-1 500", Obdevel.Utils.FormatNumber(-1500));

        Assert.Equal("0s", Obdevel.Utils.FormatTime(0));
        Assert.Equal("59s", Obdevel.Utils.FormatTime(59));
        Assert.Equal("1m00s", Obdevel.Utils.FormatTime(60));
        Assert.Equal("59m59s", Obdevel.Utils.FormatTime(3599));
        Assert.Equal("1h00m", Obdevel.Utils.FormatTime(3600));
        Assert.Equal("1h00m", Obdevel.Utils.FormatTime(90000));
    }
}
