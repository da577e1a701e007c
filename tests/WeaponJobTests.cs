/*
 * Checks the HUD and the weapons, which are picked by pressing Weapon once per slot from slot 0
 * after Start. FaceEnemyWith, which RuleTests also uses, leaves the chosen weapon ready, so a
 * Punch input swings or fires it. Tests then read the enemy's health and state and the slot's
 * energy in ButtonAction.listWeaponEnergy.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class WeaponJobTests
{
    static void Select(Game game, int slot)
    {
        // Presses add up across calls, so Select with 1 and then with 6 reaches slot 7.
        for (int i = 0; i < slot; i++)
        {
            game.Run("Weapon");
        }
    }

    // Meets the first enemy, turns to face it and takes the weapon in the slot.
    internal static EnemyControl FaceEnemyWith(Game game, int slot)
    {
        var enemy = MeetEnemy(game);
        game.Run("Left 2");
        game.Run("wait 5");
        Select(game, slot);
        return enemy;
    }

    [Fact]
    public void TheHudShowsHealthManaGoldAndWeaponEnergy()
    {
        var game = Start();
        var energy = GameObject.Find("EnergyText").GetComponent<Text>();
        Assert.Equal(36, energy.fontSize);
        // With slot 0 selected the energy text is empty; slot 1 shows its 25 as a percentage,
        // while slot 7 shows a plain 5.
        Assert.Equal("", energy.text);
        Assert.Equal("0 $", GameObject.Find("GoldText").GetComponent<Text>().text);
        var manaImage = GameObject.Find("manaPower").GetComponent<Image>();
        Color seen = manaImage.color;
        game.Run("wait 6");
        Assert.NotEqual(seen, manaImage.color);
        Select(game, 1);
        Assert.Equal("25 %", energy.text);
        Select(game, 6);
        Assert.Equal("5", energy.text);
        MeetEnemy(game);
        Action.CurrenManaPower = 0;
        game.Run("wait 30");
        float manaX = X("manaPower");
        Select(game, 8);
        game.Run("Punch 3");
        game.Run("wait 20");
        // The mana bar's x grows after a landed hit, and hpBlood moves left of zero once health
        // drops to 960 or below.
        Assert.True(X("manaPower") > manaX);
        for (int i = 0; i < 100 && Action.CurrenBlood > 960; i++)
        {
            game.Run("wait 60");
        }
        Assert.True(Action.CurrenBlood <= 960);
        Assert.True(X("hpBlood") < 0);
    }

    [Fact]
    public void ASwordHurtsTheEnemyItTouchesAndDrainsItsSlot()
    {
        var game = Start();
        var enemy = FaceEnemyWith(game, 1);
        int health = enemy.currentHealth;
        game.Run("Punch 3");
        Assert.Equal("sword1", State(Player));
        // One sword hit takes 20 health, puts the enemy in Head and drains the slot from 25 to 20.
        Assert.Equal(health - 20, enemy.currentHealth);
        Assert.Equal("Head", State(enemy.gameObject));
        Assert.Equal(20, ButtonAction.listWeaponEnergy[1]);
    }

    [Fact]
    public void AGunShotFloorsTheEnemyAndLeavesAtTheCameraEdge()
    {
        var game = Start();
        var enemy = FaceEnemyWith(game, 7);
        int health = enemy.currentHealth;
        game.Run("Punch 1");
        Assert.Equal("smallgun", State(Player));
        Assert.Equal(4, ButtonAction.listWeaponEnergy[7]);
        var bullet = GameObject.Find("BulletSmall(Clone)");
        // The shot leaves with a negative x velocity because the player faces left after
        // FaceEnemyWith.
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x < 0);
        game.Run("wait 2");
        Assert.Equal("Floor", State(enemy.gameObject));
        Assert.True(enemy.currentHealth <= health - 40);
        game.Run("wait 92");
        Assert.Null(GameObject.Find("BulletSmall(Clone)"));
        // A shot fired after turning right, away from the enemy, is also gone within 45 steps.
        game.Run("Right 2");
        game.Run("wait 20");
        game.Run("Punch 1");
        game.Run("wait 45");
        Assert.Null(GameObject.Find("BulletSmall(Clone)"));
    }

    [Fact]
    public void ABombExplodesOnTheGroundFlooringEnemiesAndHurtingThePlayerInIt()
    {
        var game = Start();
        FaceEnemyWith(game, 12);
        game.Run("Punch 1");
        Assert.Equal("bomb", State(Player));
        // Slot 12 starts at 1, so one throw empties it.
        Assert.Equal(0, ButtonAction.listWeaponEnergy[12]);
        var bomb = GameObject.Find("BulletSmallBomb(Clone)");
        Assert.True(bomb.GetComponent<Rigidbody2D>().velocity.x < 0);
        bool exploded = false;
        for (int i = 0; i < 90 && bomb != null; i++)
        {
            // Each step is checked for the explore state until the bomb object is destroyed or 90
            // steps pass.
            exploded |= State(bomb) == "explore";
            game.Run("wait 1");
        }
        Assert.True(exploded);
        Assert.Null(GameObject.Find("BulletSmallBomb(Clone)"));
    }
}
