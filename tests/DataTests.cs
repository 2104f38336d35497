/*
 * Checks that GameInit fills the string, config and forbidden-word tables in the current culture
 * and loads saved progress only once, that GameData keeps coins, best score and unlocked heroes
 * through PlayerPrefs, and that level loading falls back when a level file is missing. Each test
 * starts from cleared prefs and a reset engine through EngineTest.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Game.Frame;
using UnityEngine;
using Xunit;

public class DataTests : EngineTest
{
    [Fact]
    public void GameInitLoadsTheTablesInTheSystemLanguageAndTheSavedProgressOnlyOnce()
    {
        // Clears GameInit's private static load flag through reflection, so a load done earlier in
        // the same process cannot make the first AddComponent below skip loading.
        typeof(GameInit).GetField("hasLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        CultureInfo culture = CultureInfo.CurrentCulture;
        // zh-CN selects the Chinese string table that the PLAY row is checked against. The finally
        // block restores the culture so that later tests are not affected.
        CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
        try
        {
            PlayerPrefs.SetInt("BestScore", 40);
            new GameObject("GameInit").AddComponent<GameInit>();
            Assert.Equal(40, GameData.Instance.BestScore);
            // The tables may fill after AddComponent returns, so each row is polled for up to 5000
            // ms.
            Assert.True(SpinWait.SpinUntil(() => CCSVFile<CTblString>.Instance.DataList.Any(r => r.Key == "PLAY" && r.Text == "开始"), 5000));
            Assert.True(SpinWait.SpinUntil(() => CCSVFile<CTblConfig>.Instance.DataList.Any(r => r.Key == "TotalLevel" && r.Value == "36"), 5000));
            Assert.True(SpinWait.SpinUntil(() => CCSVFile<CTblForbiddenWord>.Instance.DataList.Any(r => r.Word == "idiot"), 5000));

            PlayerPrefs.SetInt("BestScore", 70);
            new GameObject("GameInit").AddComponent<GameInit>();
            // The second GameInit must not re-read the prefs, so the score of 70 saved in between
            // is ignored and 40 stays.
            Assert.Equal(40, GameData.Instance.BestScore);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void GameDataKeepsProgressAndRefusesASpendBelowZero()
    {
        GameData data = new GameData();
        data.Load();
        data.Coin = 5;
        data.BestScore = 30;
        data.UnlockHero(3);
        data.UnlockHero(5);

        GameData loaded = new GameData();
        loaded.Load();
        // The list holds hero 0 before the two unlocks, so 0, 3 and 5 are expected. A fresh
        // GameData sees them, so they were written to prefs.
        Assert.Equal(new[] { 0, 3, 5 }, loaded.CannonUnlockList);
        Assert.Equal(30, loaded.BestScore);
        // Spending 8 of 5 coins would leave -3, so it is refused and the balance stays 5. Adding 4
        // then gives 9, which is saved under "Coin".
        Assert.False(loaded.ChangeCoin(-8));
        Assert.Equal(5, loaded.Coin);
        Assert.True(loaded.ChangeCoin(4));
        Assert.Equal(9, PlayerPrefs.GetInt("Coin"));
    }

    [Fact]
    public void LoadLevelReadsTheLevelFileAndFallsBackWhenItIsMissing()
    {
        GameData data = new GameData();
        data.LoadLevel(1);
        Assert.Equal((6, 2), (data.m_LevelData.axeNum, data.m_LevelData.targetNum));
        // Level 99 has no file, so the fallback of 20 axes and 3 targets is expected instead of
        // level 1's 6 and 2.
        data.LoadLevel(99);
        Assert.Equal((20, 3), (data.m_LevelData.axeNum, data.m_LevelData.targetNum));
    }
}
