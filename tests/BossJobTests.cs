/*
 * xUnit tests that drive one game session per test by passing scripted commands to Run, then check
 * boss, reward and screen behaviour through static game fields, named scene objects and saved
 * PlayerPrefs. Each test starts from Start; the reward tests share BeatTheBoss to reach the point
 * after the arena boss is beaten. Events are triggered by writing static fields such as
 * ButtonAction.enemyTotal directly rather than by playing through the kills.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestGame;

public class BossJobTests
{
    [Fact]
    public void TwentyKillsBringTheBossAndTheChallenge()
    {
        var game = Start();
        game.Run("Right 80");
        // Writing the kill count directly is enough to bring the boss within the next two waits.
        ButtonAction.enemyTotal = 20;
        // Read before the boss arrives, so that the check below can require the player to end
        // within 0.5 of this value.
        float backEdge = X("ColliderCamera");
        game.Run("wait 2");
        Assert.NotNull(GameObject.Find("Boss(Clone)"));
        Assert.True(PlayerAction.isBoss);
        Assert.Equal(backEdge, X("Player"), 0.5f);
        Assert.NotNull(GameObject.Find("ChallengePanel"));
        float x = X("Player");
        game.Run("Right 20");
        // While the challenge panel is up, Right 20 must leave the player's value unchanged.
        Assert.Equal(x, X("Player"));
        Assert.Equal("bosswalk", State(GameObject.Find("Boss(Clone)")));
        game.Run("Ignore");
        Assert.Null(GameObject.Find("Boss(Clone)"));
        Assert.Null(GameObject.Find("ChallengePanel"));
        game.Run("Right 20");
        Assert.True(X("Player") > x);
        // After Ignore, 30 waits at the same kill count bring no new boss; only raising the total
        // to 50 does.
        game.Run("wait 30");
        Assert.Null(GameObject.Find("Boss(Clone)"));
        ButtonAction.enemyTotal = 50;
        game.Run("wait 2");
        Assert.NotNull(GameObject.Find("Boss(Clone)"));
        game.Run("Accept");
        // Accepted at 50 kills this loads level 2, while the arena test below accepts at 20 kills
        // and gets level 1.
        Assert.Equal(2, Application.loadedLevel);
        Assert.NotNull(GameObject.Find("Boss"));
    }

    [Fact]
    public void TheArenaBossUsesItsSkillsAndDiesToThePlayersHits()
    {
        var game = Start();
        ButtonAction.enemyTotal = 20;
        game.Run("wait 1");
        game.Run("Accept");
        Assert.Equal(1, Application.loadedLevel);
        var boss = GameObject.Find("Boss").GetComponent<BossScript>();
        var states = new HashSet<string>();
        var spawned = new HashSet<string>();
        bool fireHurts = false;
        // Each of the 1800 single waits records the boss state, every object name and whether
        // health fell by exactly 30.
        for (int i = 0; i < 1800; i++)
        {
            int health = Action.CurrenBlood;
            game.Run("wait 1");
            // For example, 600 before a wait and 570 after it, with at least one BossFire(Clone)
            // counted, sets the flag; a drop of 30 with no fire clone present does not.
            fireHurts |= health - Action.CurrenBlood == 30 && Count("BossFire(Clone)") > 0;
            states.Add(State(boss.gameObject));
            foreach (GameObject o in Engine.objects)
            {
                spawned.Add(o.name);
            }
        }
        // Superset requires every observed state to be one of these three, not that all three
        // occurred.
        Assert.Superset(new HashSet<string> { "bosswalk", "bosshidden", "bossplash" }, states);
        Assert.True(spawned.Contains("FirePlash(Clone)") || spawned.Contains("IceRockBoss(Clone)"));
        Assert.True(fireHurts);
        float barX = X("BossHP");
        // Lowered to 3 so that a few rounds finish the boss; each round steps toward the boss's x
        // and then punches, stopping after 20 rounds or once health is gone.
        boss.currentHealth = 3;
        for (int i = 0; i < 20 && boss.currentHealth > 0; i++)
        {
            game.Run(X("Player") < boss.transform.position.x ? "Right 10" : "Left 10");
            game.Run("Punch 3");
        }
        Assert.True(boss.currentHealth <= 0);
        game.Run("wait 130");
        Assert.True(X("BossHP") < barX);
        Assert.True(ButtonAction.isShowReward);
        Assert.NotNull(GameObject.Find("RewardPanel"));
    }
}

public class RewardJobTests
{
    internal static Game BeatTheBoss()
    {
        var game = Start();
        ButtonAction.enemyTotal = 20;
        ButtonAction.goldTotal = 300;
        game.Run("wait 1");
        game.Run("Accept");
        game.Run("wait 1");
        // Set to 7 so the reward tests can tell whether weapon energy was kept or refilled.
        ButtonAction.listWeaponEnergy[1] = 7;
        // Zeroing CurrentBossBlood and then waiting 130 is what these tests treat as beating the
        // boss.
        GameObject.Find("Boss").GetComponent<BossScript>().CurrentBossBlood = 0;
        game.Run("wait 130");
        return game;
    }

    [Fact]
    public void RewardOneHealsAndKeepsWeaponEnergy()
    {
        var game = BeatTheBoss();
        Action.CurrenBlood = 500;
        game.Run("Reward1");
        Assert.Equal(0, Application.loadedLevel);
        game.Run("wait 1");
        // Reward1 from 500 gives 560, a heal of 60; the rule test below shows 970 capped at 1000.
        Assert.Equal(560, Action.CurrenBlood);
        Assert.Equal(300, ButtonAction.goldTotal);
        Assert.Equal(20, ButtonAction.enemyTotal);
        Assert.Equal(7, ButtonAction.listWeaponEnergy[1]);
        game.Run("wait 30");
        Assert.Null(GameObject.Find("Boss(Clone)"));
    }

    [Fact]
    public void RewardTwoKeepsHealthAndRefillsWeaponEnergy()
    {
        var game = BeatTheBoss();
        Action.CurrenBlood = 500;
        game.Run("Reward2");
        game.Run("wait 1");
        Assert.Equal(500, Action.CurrenBlood);
        Assert.Equal(300, ButtonAction.goldTotal);
        // Reward2 raises the weapon energy from 7 to 25 while health stays at 500.
        Assert.Equal(25, ButtonAction.listWeaponEnergy[1]);
    }
}

public class RewardRuleTests
{
    [Fact]
    public void RewardOneHealsNoHigherThanTheMaximumAndTheBossWaitsForFiftyKills()
    {
        var game = RewardJobTests.BeatTheBoss();
        Action.CurrenBlood = 970;
        game.Run("Reward1");
        game.Run("wait 1");
        Assert.Equal(1000, Action.CurrenBlood);
        ButtonAction.enemyTotal = 49;
        // At 49 kills no boss appears; at 50 it returns and GetReward reads 0.
        game.Run("wait 2");
        Assert.Null(GameObject.Find("Boss(Clone)"));
        ButtonAction.enemyTotal = 50;
        game.Run("wait 2");
        Assert.Equal(0, PlayerPrefs.GetInt("GetReward"));
        Assert.NotNull(GameObject.Find("Boss(Clone)"));
    }
}

public class ScreenJobTests
{
    [Fact]
    public void TheFadeOverlayStartsOpaqueAndClears()
    {
        var game = Start();
        // Alpha falls by 0.8/60 per wait: after Start it is 1 − 0.8/60, and after 30 more waits it
        // is 1 − 0.8·31/60; after a further 60 waits, 0.8·91/60 ≈ 1.21 exceeds 1, so it sits at 0.
        Assert.Equal(1 - 0.8f / 60, GUI.color.a, 3);
        game.Run("wait 30");
        Assert.Equal(1 - 0.8f * 31 / 60, GUI.color.a, 3);
        game.Run("wait 60");
        Assert.Equal(0, GUI.color.a);
    }

    [Fact]
    public void EscapeShowsTheBackScreenAndQuitsTwoSecondsLater()
    {
        var game = Start();
        PlayerPrefs.SetInt("First", 3);
        game.Run("key Escape 1");
        Assert.NotNull(GameObject.Find("BackScreen"));
        // 100 waits are not yet enough to quit but 130 are, and the First preference goes from 3
        // back to 0.
        game.Run("wait 100");
        Assert.False(Application.isQuitting);
        game.Run("wait 30");
        Assert.True(Application.isQuitting);
        Assert.Equal(0, PlayerPrefs.GetInt("First"));
    }
}
