/*
 * Checks enemy waves: when they spawn as the player walks right, how many appear and in which
 * health tier, and how enemies chase, strike, die and stop. Several tests poll with short waits up
 * to a fixed limit, then assert that the awaited change happened.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class WaveJobTests
{
    [Fact]
    public void EachNewBoundSpawnsOneToThreeEnemiesOfAColourTier()
    {
        var game = Start();
        game.Run("Right 120");
        // 120 steps to the right spawn nothing; 40 more reach the first bound, which yields one to
        // three enemies.
        Assert.Empty(Enemies());
        game.Run("Right 40");
        var wave = Enemies();
        Assert.InRange(wave.Length, 1, 3);
        // Each enemy's maxHealth must be one of these tier values, read one step after it spawns.
        int[] healths = { 60, 70, 80, 90, 120, 150, 200 };
        game.Run("wait 1");
        Assert.All(wave, e => Assert.Contains(e.maxHealth, healths));
        game.Run("Right 120");
        Assert.True(Enemies().Length > wave.Length);
    }

    [Fact]
    public void EnemiesRunToThePlayerAndHitIt()
    {
        var game = Start();
        game.Run("Right 160");
        var enemy = Enemies().First();
        float distance = enemy.transform.position.x - X("Player");
        game.Run("wait 60");
        Assert.True(enemy.transform.position.x - X("Player") < distance);
        // Mana is zeroed so the later check shows that being hit also adds mana.
        Action.CurrenManaPower = 0;
        for (int i = 0; i < 100 && Action.CurrenBlood == 1000; i++)
        {
            game.Run("wait 10");
        }
        Assert.True(Action.CurrenBlood < 1000);
        Assert.Contains(State(Player), new[] { "Head", "Stomach", "Floor" });
        Assert.True(Action.CurrenManaPower > 0);
    }

    [Fact]
    public void ASwordSwingHurtsThePlayerWithTheBladeAndTheBody()
    {
        var game = Start();
        var enemy = MeetEnemy(game);
        game.Run("wait 30");
        int health = Action.CurrenBlood;
        enemy.GetComponent<Animator>().Play(Animator.StringToHash("sword1"));
        game.Run("wait 1");
        // One sword1 step costs the player the sword's damageWeapon plus the enemy's damageHead.
        Assert.Equal(health - enemy.sword.GetComponent<WeaponEnemyAction>().damageWeapon - enemy.damageHead, Action.CurrenBlood);
    }

    [Fact]
    public void ABeatenEnemyDiesAndDropsGold()
    {
        var game = Start();
        var enemy = MeetEnemy(game);
        for (int i = 0; i < 12 && enemy.currentHealth > 0; i++)
        {
            game.Run("Punch 3");
            game.Run("wait 10");
        }
        Assert.True(enemy.currentHealth <= 0);
        // Once enemyTotal reaches 1, goldTotal must equal exactly that enemy's goldCount, with one
        // Gold clone and one FairyDust clone shown.
        for (int i = 0; i < 30 && ButtonAction.enemyTotal == 0; i++)
        {
            game.Run("wait 5");
        }
        Assert.Equal(1, ButtonAction.enemyTotal);
        Assert.Equal(enemy.goldCount, ButtonAction.goldTotal);
        Assert.Equal(1, Count("Gold(Clone)"));
        Assert.Equal(1, Count("FairyDust(Clone)"));
        game.Run("wait 1");
        Assert.Equal(enemy.goldCount + " $", GameObject.Find("GoldText").GetComponent<UnityEngine.UI.Text>().text);
        int health = enemy.currentHealth;
        // Punching a dead enemy keeps it in PlayerDie and leaves its health unchanged; within 120
        // steps it is removed.
        game.Run("Punch 3");
        game.Run("wait 10");
        Assert.Equal("PlayerDie", State(enemy.gameObject));
        Assert.Equal(health, enemy.currentHealth);
        game.Run("wait 120");
        Assert.Null(GameObject.Find("Enemy(Clone)"));
    }

    [Fact]
    public void ThePlayerDiesAtNoHealthAndTheEnemiesStop()
    {
        var game = Start();
        var enemy = MeetEnemy(game);
        Action.CurrenBlood = 1;
        for (int i = 0; i < 200 && Player != null && Action.CurrenBlood > 0; i++)
        {
            game.Run("wait 10");
        }
        Assert.Equal("PlayerDie", State(Player));
        // On death the First key is saved as 1, and 90 steps later the player object is gone.
        Assert.Equal(1, PlayerPrefs.GetInt("First"));
        game.Run("wait 90");
        Assert.Null(Player);
        var animator = enemy.GetComponent<Animator>();
        for (int i = 0; i < 300; i++)
        {
            game.Run("wait 1");
            // For 300 steps afterwards, the enemy plays none of its attack states.
            Assert.DoesNotContain(animator.currentState, new[] { "hit1", "hit2", "hit5", "hit6", "kick1", "kick2", "kick4", "kick6" });
        }
    }
}
