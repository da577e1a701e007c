using UnityEngine;
using Xunit;

public class ButtonActionTests
{
    [Fact]
    public void AcceptLoadsTheNextArenaAndIgnoreCountsTheOffer()
    {
        var game = TestGame.Start();
        game.Run("Ignore");
        Assert.Equal(1, PlayerPrefs.GetInt("ChallengeCount"));
        Assert.True(ButtonAction.isIgnor);
        game.Run("Accept");
        Assert.Equal(2, PlayerPrefs.GetInt("ChallengeCount"));
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(2, Application.loadedLevel);
    }
}
