/*
 * Checks the three super moves once the player has reached an enemy. Power, Thunder and FireKick
 * each spend all of the mana and hurt or kill the enemy through the objects they spawn. Clones are
 * counted by name through Engine.objects, and the player's Animator state shows which move ran.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class SuperMoveJobTests
{
    [Fact]
    public void PowerSpendsTheManaAndItsLineKillsTheEnemy()
    {
        var game = Start();
        var enemy = MeetEnemy(game);
        float barX = X("manaPower");
        game.Run("Power 1");
        Assert.Equal("power", State(Player));
        Assert.Equal(0, Action.CurrenManaPower);
        game.Run("wait 40");
        Assert.True(X("manaPower") < barX);
        Assert.Equal(Color.white, GameObject.Find("punchPower").GetComponent<Image>().color);
        Assert.Equal(1, Count("PowerBeam(Clone)"));
        Assert.True(GameObject.Find("PowerOut").GetComponent<LineRenderer>().enabled);
        Assert.NotNull(GameObject.Find("PowerOut").GetComponent<BoxCollider2D>());
        // PowerOut must carry twelve BoxCollider2D components after showLine is switched off for
        // three steps and then back on.
        PlayerAction.showLine = false;
        game.Run("wait 3");
        PlayerAction.showLine = true;
        game.Run("wait 20");
        Assert.Equal(12, GameObject.Find("PowerOut").transform.GetComponents<BoxCollider2D>().Length);
        game.Run("wait 120");
        Assert.True(enemy.currentHealth <= 0);
        // The kill raises ButtonAction.enemyTotal from 0 to 1.
        Assert.Equal(1, ButtonAction.enemyTotal);
    }

    [Fact]
    public void ThunderBoltsTurnAtTheCameraEdgesAndHurtTheEnemy()
    {
        var game = Start();
        var enemy = MeetEnemy(game);
        int health = enemy.currentHealth;
        game.Run("Thunder 1");
        Assert.Equal("thunder", State(Player));
        Assert.Equal(0, Action.CurrenManaPower);
        game.Run("wait 10");
        var bolts = Engine.objects.Where(o => o.name.Contains("Thunder") && o.GetComponent<ThunderMove>() != null).ToList();
        Assert.Equal(4, bolts.Count);
        // Four bolts appear at height 4. The green one starts with moveForward false and has
        // turned within 120 steps.
        Assert.All(bolts, b => Assert.Equal(4f, b.transform.position.y));
        var green = bolts.Single(b => b.name == "ThunderGreen(Clone)").GetComponent<ThunderMove>();
        Assert.False(green.moveForward);
        game.Run("wait 120");
        Assert.True(green.moveForward);
        Assert.True(enemy.currentHealth < health);
    }

    [Fact]
    public void FireKickRisesAndItsFireKillsTheEnemyThenVanishesAtTheEdges()
    {
        var game = Start();
        var enemy = MeetEnemy(game);
        float y = Player.transform.position.y;
        game.Run("FireKick 1");
        Assert.Equal("FireKick", State(Player));
        Assert.Equal(0, Action.CurrenManaPower);
        game.Run("wait 5");
        // Fire clones come six at a time: six after five steps and twelve after ten.
        Assert.Equal(6, Count("Fire(Clone)"));
        game.Run("wait 5");
        Assert.Equal(12, Count("Fire(Clone)"));
        Assert.True(Player.transform.position.y > y);
        game.Run("wait 120");
        Assert.True(enemy.currentHealth <= 0);
        // After 400 more steps every fire clone is gone, and a later FireKick input leaves the
        // player at its starting height to two decimals.
        game.Run("wait 400");
        Assert.Equal(0, Count("Fire(Clone)"));
        Assert.Equal(1, ButtonAction.enemyTotal);
        game.Run("FireKick 60");
        Assert.Equal(y, Player.transform.position.y, 2);
    }
}
