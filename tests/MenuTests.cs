/*
 * Walks the menu scenes with player commands and checks the scene each click leads to. Level
 * unlocks, the chosen level, earnings and the rating answer are checked in stored preferences. The
 * Play base clears all preferences before each test, so any value read back was written by the
 * scene itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MainMenuOpensLinksQuitsAndPlays()
    {
        Run("scene Main Menu");
        // Run returns the last command's output, so these checks read what each button printed.
        Assert.Contains("OpenURL https://example.com/rate-us", Run("click RateUs"));
        Assert.Contains("OpenURL https://example.com/more-apps", Run("click MoreApps"));
        Assert.Contains("Quit", Run("click Exit"));
        Assert.Contains("  Loading\n== Vehicle Selection", Run("click Play"));
        Assert.Equal("Vehicle Selection", Host.scene);
    }

    [Fact]
    public void LevelSelectionUnlocksPagesAndLoads()
    {
        Run("scene Level Selection");
        LevelSelection selection = (LevelSelection)Host.script;
        // Preferences start empty, so reading 1 shows the scene itself stored the first unlock.
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevel"));
        Assert.True(selection.Levels[0].GetComponent<Button>().enabled);
        // Child 1 is hidden on the open level and shown on the locked one.
        Assert.False(selection.Levels[0].transform.GetChild(1).gameObject.activeSelf);
        Assert.False(selection.Levels[1].GetComponent<Button>().enabled);
        Assert.True(selection.Levels[1].transform.GetChild(1).gameObject.activeSelf);

        // Three right clicks wrap back to page 0, and one left click from there wraps to page 2,
        // so the three pages cycle both ways.
        Run("click RightBtn", "click RightBtn", "click RightBtn");
        Assert.True(selection.pages[0].activeSelf);
        Run("click LeftBtn");
        Assert.True(selection.pages[2].activeSelf);
        Assert.False(selection.pages[0].activeSelf);

        // Loading level 3 stores it as Level and opens GamePlay.
        Assert.Contains("  loading\n", Run("click LoadLevel 3"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Assert.Equal("GamePlay", Host.scene);
        Run("scene Level Selection", "click BackButton");
        Assert.Equal("Vehicle Selection", Host.scene);
    }

    [Fact]
    public void SavedUnlocksStayOpen()
    {
        // A saved unlock of 5 enables buttons 0 to 4 and is not reset to 1.
        Run("pref UnlockedLevel 5", "scene Level Selection");
        LevelSelection selection = (LevelSelection)Host.script;
        Assert.True(selection.Levels[4].GetComponent<Button>().enabled);
        Assert.False(selection.Levels[5].GetComponent<Button>().enabled);
        Assert.Equal(5, PlayerPrefs.GetInt("UnlockedLevel"));
    }

    [Fact]
    public void LevelCompleteUnlocksRewardsAndAsksForRatingUntilYes()
    {
        // Completing level 1 with only level 1 open raises the unlock to 2.
        Run("pref GameOver LevelComplete", "pref Level 1", "pref UnlockedLevel 1", "scene Game Over");
        GameOver over = (GameOver)Host.script;
        Assert.True(over.levelComplete.activeSelf);
        Assert.False(over.levelFailed.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));
        int reward = PlayerPrefs.GetInt("TotalEarning");
        // Any reward from 100 to 199 is accepted, and the same amount is shown as " $ " plus the
        // number.
        Assert.InRange(reward, 100, 199);
        Assert.Equal(" $ " + reward, over.earningTxt.text);
        // Declining hides the dialog only for this visit, since the next load shows it again.
        Run("click RateusNoBtn");
        Assert.False(over.RateUsdialog.activeSelf);

        Run("scene Game Over");
        over = (GameOver)Host.script;
        Assert.True(over.RateUsdialog.activeSelf);
        // Accepting stores RateUs as 1, which keeps the dialog hidden on later loads.
        Assert.Contains("OpenURL market://", Run("click RateusYesBtn"));
        Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
        Assert.False(over.RateUsdialog.activeSelf);
        Run("scene Game Over");
        Assert.False(((GameOver)Host.script).RateUsdialog.activeSelf);
        Run("click NextButton");
        Assert.Equal("Level Selection", Host.scene);
    }

    [Theory]
    [InlineData(3, 5, 5)]
    [InlineData(21, 21, 21)]
    public void ReplaysAndTheLastLevelUnlockNothing(int level, int unlocked, int expected)
    {
        Run("pref GameOver LevelComplete", "pref Level " + level, "pref UnlockedLevel " + unlocked, "scene Game Over");
        Assert.Equal(expected, PlayerPrefs.GetInt("UnlockedLevel"));
    }

    [Fact]
    public void LevelFailedShowsNothingEarned()
    {
        Run("pref GameOver LevelFailed", "pref Level 1", "scene Game Over");
        GameOver over = (GameOver)Host.script;
        Assert.True(over.levelFailed.activeSelf);
        Assert.False(over.levelComplete.activeSelf);
        // A failed level shows zero time and zero earnings and leaves TotalEarning at 0.
        Assert.Equal(" 0 Sec", over.timeTxt.text);
        Assert.Equal(" $ 0", over.earningTxt.text);
        Assert.Equal(0, PlayerPrefs.GetInt("TotalEarning"));
        Run("click MenuButton");
        Assert.Equal("Main Menu", Host.scene);
        Run("scene Game Over", "click RestartButton");
        Assert.Equal("GamePlay", Host.scene);
    }
}
