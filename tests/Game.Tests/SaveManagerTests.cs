/*
 * Checks save round trips through SaveManager's static state and the merge of a cloud copy written
 * with short JSON keys. Tests in the "InProcess" xUnit collection don't run in parallel with each
 * other, which matters because SaveManager.playerData and Core.internalAndroidPath are static.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

[Collection("InProcess")]
public class SaveManagerTests
{
    [Fact]
    public void SavedGameReadsBackWithTheFieldsChangedBeforeTheWrite()
    {
        // A new temporary directory per run, so the load can only find the save just written.
        Core.internalAndroidPath = Directory.CreateTempSubdirectory().FullName;
        SaveManager.Init(new PlayerData());
        SaveManager.playerData.publicData.playerName = "Tester";
        SaveManager.playerData.privateData.noAdsStatus = true;
        SaveManager.playerData.privateData.totalCoins = 1234.5;
        SaveManager.playerData.privateData.currentAmulet[(int)AmuletID.Saw] = 9;
        SaveManager.playerData.privateData.firstDayPlayed = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);

        SaveManager.WriteSaveGameToDisk();
        PlayerData loaded = SaveManager.LoadGame();

        Assert.Equal("Tester", loaded.publicData.playerName);
        Assert.True(loaded.privateData.noAdsStatus);
        Assert.Equal(1234.5, loaded.privateData.totalCoins);
        Assert.Equal(9, loaded.privateData.currentAmulet[(int)AmuletID.Saw]);
        Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc), loaded.privateData.firstDayPlayed);
    }

    [Fact]
    public void CloudWriteUnderAShortKeyMergesIntoTheSavedField()
    {
        DateTime firstDay = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
        JObject cloudCopy = JObject.Parse(JsonConvert.SerializeObject(new PrivateData()));
        cloudCopy["an"] = true;
        // firstDayPlayed travels as a Unix timestamp under "ad"; reading it back must give the
        // same UTC DateTime.
        cloudCopy["ad"] = firstDay.ToUnixTimeStamp();

        PrivateData merged = new PrivateData();
        // PopulateObject fills the existing object, so keys absent from the JSON keep the defaults
        // of new PrivateData().
        JsonConvert.PopulateObject(cloudCopy.ToString(), merged);

        Assert.True(merged.noAdsStatus);
        Assert.Equal(firstDay, merged.firstDayPlayed);
    }
}
