// Rules behind the currency, the save, gifts, the ad reward bag and the store.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class EconomyRuleTests : GameTest
{
    static void MakeGiftReady()
    {
        Game.User.m_nextGiftTimestamp = Obdevel.Utils.Timestamp() - 1;
    }

    // AddCurrency doubles both totals with skin 33, clamps only m_currency to 0..99999999.
    [Fact]
    public void AddCurrency_DoublesWithSkin33_AndClampsCurrency()
    {
        UserData user = Game.User;
        user.AddCurrency(10);
        Assert.Equal(10, user.m_currency);
        Assert.Equal(10, user.m_currencyCount);

        user.m_skins.Add(33);
        user.AddCurrency(10);
        Assert.Equal(30, user.m_currency);
        Assert.Equal(30, user.m_currencyCount);

        user.m_currency = 99999990;
        user.AddCurrency(100);
        Assert.Equal(99999999, user.m_currency);
        Assert.Equal(230, user.m_currencyCount);

        user.m_skins.Remove(33);
        user.m_currency = 5;
        user.AddCurrency(-20);
        Assert.Equal(0, user.m_currency);
    }

    // The minigame's legacy m_newFish / m_fishing… keys fill the m_newSkin / m_minigame… fields.
    [Fact]
    public void Save_LegacyMinigameKeysAreRenamedOnLoad()
    {
        string json = "{\"m_newFish\":7,\"m_fishingFailCount\":3,\"m_fishingCount\":4}";
        File.WriteAllText(SavePath, CryptoSystem.Encryption(json));

        Restart();
        UserData user = Game.User;
        Assert.Equal(7, user.m_newSkin);
        Assert.Equal(3, user.m_minigameFailCount);
        Assert.Equal(4, user.m_minigameCount);
    }

    // A save encrypted with another key, or not encrypted at all, does not load: it throws.
    [Fact]
    public void Save_WrongKeyOrPlainTextFailsToLoad()
    {
        Game game = Find<Game>();
        string json = "{\"m_currency\":99}";
        File.WriteAllText(SavePath, CryptoSystem.EncryptionWithKey(json, "another-key-0123456789abcdefghij"));
        Assert.ThrowsAny<CryptographicException>(() => game.LoadUser());

        File.WriteAllText(SavePath, json);
        Assert.Throws<FormatException>(() => game.LoadUser());
        Assert.Equal(0, Game.User.m_currency);
    }

    // Waits of 180 s, 600 s then 3 h; 500 first; a bag of 8 paying 1850; nothing while waiting.
    [Fact]
    public void Gifts_WaitsFirstRewardBagAndNotReady()
    {
        int before = Obdevel.Utils.Timestamp();
        Assert.Equal(500, GiftSystem.Claim());
        Assert.InRange(Game.User.m_nextGiftTimestamp - before, 180, 181);
        Assert.Equal(500, Game.User.m_currency);

        // Not ready: no reward, no change.
        Assert.Equal(0, GiftSystem.Claim());
        Assert.Equal(500, Game.User.m_currency);
        Assert.Equal(1, Game.User.m_giftCounter);
        Assert.Empty(Game.User.m_giftStack);

        int[] waits = new int[8];
        int[] rewards = new int[8];
        for (int i = 0; i < 8; i++)
        {
            MakeGiftReady();
            before = Obdevel.Utils.Timestamp();
            rewards[i] = GiftSystem.Claim();
            waits[i] = Game.User.m_nextGiftTimestamp - before;
            Assert.Equal(7 - i, Game.User.m_giftStack.Count);
        }
        Assert.InRange(waits[0], 600, 601);
        Assert.All(waits.Skip(1), w => Assert.InRange(w, 10800, 10801));
        Assert.Equal(1850, rewards.Sum());
        Assert.Equal(new[] { 150, 150, 150, 150, 150, 300, 300, 500 }, rewards.OrderBy(r => r));
        Assert.Equal(2350, Game.User.m_currency);
        Assert.Equal(9, Game.User.m_giftCounter);
    }

    // Each cycle of 8 ad rewards is seven 150s and one 300, refilled when empty.
    [Fact]
    public void AdRewards_CycleOfEightPays1350()
    {
        for (int cycle = 0; cycle < 2; cycle++)
        {
            int[] rewards = Enumerable.Range(0, 8).Select(i => AdRewardSystem.Claim()).ToArray();
            Assert.Equal(new[] { 150, 150, 150, 150, 150, 150, 150, 300 }, rewards.OrderBy(r => r));
            Assert.Empty(Game.User.m_adRewardStack);
        }
        Assert.Equal(2700, Game.User.m_currency);
        Assert.Equal(16, Game.User.m_adRewardCounter);
    }

    // Every Pay or Normal skin but skin 1 is a product with its catalogue price, no other
    // skin is (#ERR); a product other than 45 keeps its own id in the store.
    [Fact]
    public void Store_ProductListFromSkinAvailability()
    {
        foreach (SkinSetting skin in Game.Data.m_skins)
        {
            bool product = skin.m_id != 1 && (skin.m_availability == Availability.Pay || skin.m_availability == Availability.Normal);
            Assert.Equal(product ? StoreStandIn.Catalogue[skin.m_id.ToString()].localizedPriceString : "#ERR", IAPSystem.Price(skin.m_id.ToString()));
        }
        string log = CaptureConsole(() =>
        {
            IAPSystem.BuyProduct("34");
            Frames(1);
        });
        Assert.Contains("purchase 34 -> PaymentDeclined", log);
    }
}
