/*
 * Runs the game inside the test process to check the shop: a purchase goes through only when
 * StoreStandIn.PayNextPurchase has been set. The first test drives Player directly with console
 * output captured, and afterwards reads SaveManager's static data for gems, money spent, purchases
 * and offers. The second uses HostRun with a prepared save and remote settings to check offer
 * windows, their timers and declined purchases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.Purchasing;
using UnityPlayer;
using Xunit;

[Collection("InProcess")]
public class ShopTests
{
    static readonly string[] ToShop =
    {
        "wait 5", "call TitleSceneController.OnButtonClicked play", "wait 2", "call TMP_InputField.set_text Bob",
        "call WChangeName.OnButtonClick ok", "wait 3", "call WConnectInfo.OnButtonClicked close", "wait 10",
        "call DecorSceneController.OnButtonClicked shop", "wait 2",
    };

    // The store pays only when the test itself says so, which needs the game in this process.
    [Fact]
    public void UnpaidPurchaseGrantsNothingAndPaidOnesGrantItemsNoAdsAndACashbackOffer()
    {
        // A unique data directory, handed over through GAME_DATA_DIR and deleted in finally.
        var dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        var output = new StringWriter();
        // The console writer is kept and swapped for a StringWriter so all game output can be
        // searched; finally puts it back even when an assertion fails.
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            // Scenes are registered before Player.Start, then the ToShop commands run one at a
            // time.
            Program.RegisterScenes();
            Player.Start(0);
            foreach (var c in ToShop) Player.Execute(c);
            var data = SaveManager.playerData.privateData;
            // Gems held before any purchase; the final count is checked against this.
            int gems = data.totalGems;
            Player.Execute("screen");
            Assert.DoesNotContain("Text \"\"", output.ToString());
            Player.Execute("call ShopItem.OnBuyButtonClick first");
            Player.Execute("screen");
            // The unpaid buy leaves purchases, money spent and gems as they were.
            Assert.Empty(data.purchasedIAPs);
            Assert.Equal(0f, data.moneySpent);
            Assert.Equal(gems, data.totalGems);
            Player.Execute("call WInfo.OnButtonClick pos");
            // The flag is set before each purchase that must be paid, here the gems item and later
            // the bundle.
            StoreStandIn.PayNextPurchase = true;
            Player.Execute("call ShopItem.OnBuyButtonClick first");
            Player.Execute("wait 1");
            Player.Execute("screen");
            Player.Execute("call WPurchaseSuccess.OnButtonClicked claim");
            Player.Execute("wait 2");
            Player.Execute("screen");
            Player.Execute("call WCashbackOffer.OnButtonClicked ok");
            StoreStandIn.PayNextPurchase = true;
            Player.Execute("call ShopItemBundle.OnBuyButtonClick");
            Player.Execute("wait 1");
            Player.Execute("call WPurchaseSuccess.OnButtonClicked claim");
            Player.Execute("wait 2");

            var text = output.ToString();
            Assert.Contains("titleText \"Superstar Designer\"", text);
            Assert.Contains("amountText1 \"30\"", text);
            Assert.Contains("priceText1 \"$0.99\"", text);
            Assert.Contains("Store: purchase of xs_gems declined (unpaid)", text);
            Assert.Contains("txtMessage \"The purchase failed: PaymentDeclined\"", text);
            Assert.Contains("descText \"Successfully purchased A pinch of gems!\"", text);
            Assert.Contains("descText \"Thanks for buying A pinch of gems for $1! Your voucher: A bag of gems at a lower price\"", text);
            Assert.Contains("countdownText \"Offer ends in 23h 59m\"", text);
            Assert.Equal(new[] { "xs_gems", "xl_bundle" }, data.purchasedIAPs.Select(p => p.id));
            // 0.99 for the gems plus 99.99 for the bundle gives 100.98, compared within 0.001
            // because the value is a float.
            Assert.Equal(100.98f, data.moneySpent, 0.001f);
            // 30 from the first item plus 3000 from the bundle.
            Assert.Equal(gems + 30 + 3000, data.totalGems);
            Assert.True(data.noAdsStatus);
            // The first paid purchase leaves exactly one cashback offer in the save.
            Assert.Equal("m_gems_off1", Assert.Single(data.cashbackPromoOffer).id);
        }
        finally { Console.SetOut(console); if (Directory.Exists(dir)) Directory.Delete(dir, true); }
    }

    // A returning player past the last level, tutorials seen and today's login counted, holding a cashback offer
    // started an hour ago and one two days old; remote config names the starter pack's variant.
    [Fact]
    public void OffersShowWhileTheirConditionsHoldAndBuyThroughTheStore()
    {
        using var game = new HostRun();
        var data = new PlayerData { publicData = new PublicData { currentLevelPlayed = 20, playerName = "Bob" }, privateData = new PrivateData() };
        data.privateData.dialogueShowed = Enumerable.Repeat(true, 100).ToList();
        data.privateData.lastLoginBonusIncrease = DateTime.UtcNow;
        data.privateData.cashbackPromoOffer = new List<CashbackPromoData>
        {
            new CashbackPromoData { id = "m_gems_off1", startDate = DateTime.UtcNow.AddHours(-1) },
            new CashbackPromoData { id = "xl_gems_off5", startDate = DateTime.UtcNow.AddDays(-2) },
        };
        game.Save = data;
        // The assignment inside the call both sets REMOTE_SETTINGS_JSON and gives
        // File.WriteAllText its path.
        File.WriteAllText(game.Env["REMOTE_SETTINGS_JSON"] = Path.Combine(game.DataDir, "remote.json"), "{\"starter_pack_id\": \"starter_pack_2\"}");
        string[] toDecor = { "call TitleSceneController.OnButtonClicked play", "wait 2", "call WConnectInfo.OnButtonClicked close", "wait 15" };
        // The first entry to the house is followed by a return to the title, then a second entry;
        // the offer's pay button, the failure notice, the shop and the promo item follow.
        var output = game.Play(new[] { "wait 5" }.Concat(toDecor).Concat(new[] { "call DecorSceneController.OnButtonClicked settings", "wait 2",
            "call WSettings.OnButtonClick mainmenu", "wait 10" }).Concat(toDecor).Concat(new[] { "screen", "call WOfferIAP.OnPayClick", "wait 1",
            "call WInfo.OnButtonClick pos", "call WindowController.CloseWindow", "wait 2", "call DecorSceneController.OnButtonClicked shop", "wait 2", "call ShopItemPromo.OnBuyButtonClick", "wait 1", "screen" }).ToArray());
        Assert.Contains("offerEndText \"Offer ends 23h 59m\"", output);
        Assert.Contains("mainItemText \"120\"", output);
        Assert.Contains("Store: purchase of starter_pack_2 declined (unpaid)", output);
        // The offer started an hour ago shows 22h 58m or 59m, depending on how long the run took;
        // the two-day-old one isn't listed, so one promo item appears.
        Assert.Matches("countdownText \"Offer ends in 22h 5[89]m\"", output);
        Assert.Equal(1, output.Split("ShopItemPromo(Clone)").Length - 1);
        Assert.Contains("Store: purchase of m_gems_off1 declined (unpaid)", output);
        Assert.Contains("txtMessage \"The purchase failed: PaymentDeclined\"", output);
        var save = game.Save;
        // Both purchases were unpaid, and only the hour-old offer is still saved.
        Assert.Equal("m_gems_off1", Assert.Single(save.privateData.cashbackPromoOffer).id);
        Assert.Empty(save.privateData.purchasedIAPs);
    }
}
