/*
 * Checks rules that span several scripts: the six-hit punch combo, the mana cap and the cost of
 * super moves, the mana icon's blinking, weapon energy limits, and how the kill count sets wave
 * size and enemy scale. The wave test repeats over eight seeds, so that the random tier rolls show
 * up.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class RuleTests
{
    [Fact]
    public void TheComboCounterWrapsAfterTheSixthHit()
    {
        var game = Start();
        for (int i = 1; i <= 7; i++)
        {
            game.Run("Punch 3");
            // After hit6, the next punch starts again at hit1.
            Assert.Equal("hit" + (i == 7 ? 1 : i), State(Player));
            game.Run("wait 10");
        }
    }

    [Fact]
    public void ManaIsCappedAtOneHundredAndSuperMovesNeedAllOfIt()
    {
        var game = Start();
        // Setting 150 reads back as 100, so the value is clamped. At 99 each super move is
        // refused, which leaves the player Idle and mana at 99.
        Action.CurrenManaPower = 150;
        Assert.Equal(100, Action.CurrenManaPower);
        Action.CurrenManaPower = 99;
        foreach (string move in new[] { "Power", "Thunder", "FireKick" })
        {
            game.Run(move + " 1");
            Assert.Equal("Idle", State(Player));
            Assert.Equal(99, Action.CurrenManaPower);
        }
    }

    [Fact]
    public void TheBlinkingStopsOnlyWhenManaDropsToExactlyZero()
    {
        var game = Start();
        var image = GameObject.Find("punchPower").GetComponent<Image>();
        Action.CurrenManaPower = 50;
        var colours = Enumerable.Range(0, 6).Select(i => { game.Run("wait 3"); return image.color; }).Distinct();
        Assert.True(colours.Count() > 1);
        Action.CurrenManaPower = 0;
        game.Run("wait 10");
        // The punchPower image settles on white at 0.8 scale only at zero mana; at 50, its colour
        // keeps changing.
        Assert.Equal(Color.white, image.color);
        Assert.Equal(0.8f, image.GetComponent<RectTransform>().localScale.x);
    }

    [Fact]
    public void WeaponEnergyStopsAtZeroAndAnEmptyWeaponDoesNotSwing()
    {
        var game = Start();
        WeaponJobTests.FaceEnemyWith(game, 1);
        ButtonAction.listWeaponEnergy[1] = 3;
        game.Run("Punch 3");
        // Three energy points against a swing that costs five leaves zero, not a negative value.
        Assert.Equal(0, ButtonAction.listWeaponEnergy[1]);
        game.Run("wait 60");
        game.Run("Punch 3");
        Assert.Equal("Idle", State(Player));
    }

    /// <summary>
    /// Each row gives a kill count, the largest wave allowed, the scale of a strong enemy and the
    /// scale of a plain one. For example, 50 kills allow up to five enemies, each scaled 2.8 or 1.
    /// </summary>
    [Theory]
    [InlineData(0, 3, 1f, 1f)]
    [InlineData(50, 5, 2.8f, 1f)]
    [InlineData(150, 7, 3f, 1f)]
    public void TheWaveSizeAndTierRollsFollowTheKillCount(int kills, int most, float strong, float plain)
    {
        var seen = Enumerable.Range(1, 8).SelectMany(seed =>
        {
            var game = Start(seed);
            ButtonAction.enemyTotal = kills;
            PlayerPrefs.SetInt("ChallengeCount", 2);
            game.Run("Right 160");
            var wave = Enemies();
            Assert.InRange(wave.Length, 1, most);
            game.Run("wait 10");
            Assert.All(wave, e => Assert.True(e.GetComponent<CharacterController2D>().isGrounded));
            return wave.Select(e => e.transform.localScale.x);
        }).ToList();
        Assert.All(seen, scale => Assert.True(scale == strong || scale == plain));
        Assert.Contains(strong, seen);
    }
}
