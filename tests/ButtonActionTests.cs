/*
 * Checks the challenge and reward buttons through their saved PlayerPrefs keys and ButtonAction's
 * static fields. Ignore and Accept each raise ChallengeCount, and Accept also loads level 2. A
 * reward choice stores the player's health, money, score and weapon energy.
 */
using UnityEngine;
using Xunit;

public class ButtonActionTests
{
    [Fact]
    public void AcceptLoadsTheNextArenaAndIgnoreCountsTheOffer()
    {
        var game = TestGame.Start();
        // Both buttons count the offer, so ChallengeCount reads 1 after Ignore and 2 after the
        // Accept that follows.
        game.Run("Ignore");
        Assert.Equal(1, PlayerPrefs.GetInt("ChallengeCount"));
        Assert.True(ButtonAction.isIgnor);
        game.Run("Accept");
        Assert.Equal(2, PlayerPrefs.GetInt("ChallengeCount"));
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void ARewardChoiceSavesWhatPlayerActionStartReads()
    {
        var game = TestGame.Start();
        ButtonAction.goldTotal = 120;
        ButtonAction.enemyTotal = 33;
        game.Run("Reward2");
        Assert.Equal(1000, PlayerPrefs.GetInt("PlayerHP"));
        Assert.Equal(120, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.Equal(33, PlayerPrefs.GetInt("PlayerScore"));
        Assert.Equal(ButtonAction.listWeaponEnergy, PlayerPrefsX.GetIntArray("PlayerMP"));
        Assert.Equal(2, PlayerPrefs.GetInt("GetReward"));
        Assert.False(ButtonAction.isShowReward);
    }
}
