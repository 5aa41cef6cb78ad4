using System;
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

    static PlayerData SaveIn(string dir) =>
        JsonConvert.DeserializeObject<PlayerData>(SaveManager.DecodeAndUncompressString(File.ReadAllText(Path.Combine(dir, "playerData.sav"))));

    [Fact]
    public void ShopListsProductsAndAnUnpaidPurchaseGrantsNothing()
    {
        using var game = new HostRun();
        var output = game.Play(ToShop.Concat(new[] { "screen", "call ShopItem.OnBuyButtonClick first", "wait 1", "screen" }).ToArray());
        Assert.Contains("titleText \"Superstar Designer\"", output);
        Assert.Contains("amountText1 \"30\"", output);
        Assert.Contains("priceText1 \"$0.99\"", output);
        Assert.Contains("Store: purchase of xs_gems declined (unpaid)", output);
        Assert.Contains("txtMessage \"The purchase failed: PaymentDeclined\"", output);
        Assert.DoesNotContain("WPurchaseSuccess", output);
        var save = SaveIn(game.DataDir);
        Assert.Empty(save.privateData.purchasedIAPs);
        Assert.Equal(0f, save.privateData.moneySpent);
        Assert.Equal(55, save.privateData.totalGems);
    }

    // The store pays only when the test itself says so, which needs the game in this process.
    [Fact]
    public void PaidPurchasesPassTheValidatorGrantItemsRemoveAdsAndStartACashbackOffer()
    {
        var dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            Program.RegisterScenes();
            Player.Start(0);
            foreach (var c in ToShop) Player.Execute(c);
            int gems = SaveManager.playerData.privateData.totalGems;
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
            Assert.Contains("descText \"Successfully purchased A pinch of gems!\"", text);
            Assert.Contains("descText \"Thanks for buying A pinch of gems for $1! Your voucher: A bag of gems at a lower price\"", text);
            Assert.Contains("countdownText \"Offer ends in 23h 59m\"", text);
            var save = SaveIn(dir);
            Assert.Equal(new[] { "xs_gems", "xl_bundle" }, save.privateData.purchasedIAPs.Select(p => p.id));
            Assert.Equal(100.98f, save.privateData.moneySpent, 0.001f);
            Assert.Equal(gems + 30 + 3000, save.privateData.totalGems);
            Assert.True(save.privateData.noAdsStatus);
            Assert.Equal("m_gems_off1", Assert.Single(save.privateData.cashbackPromoOffer).id);
        }
        finally { Console.SetOut(console); File.WriteAllText("/tmp/paid.txt", output.ToString()); }
    }
}
