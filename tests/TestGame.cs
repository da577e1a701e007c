/*
 * Gives every test the same starting point and shared lookups. Start resets the static fields of
 * ButtonAction, PlayerAction, EnemyControl, SmoothFollow and LineScript, then builds a Game from
 * the given seed. The helpers find the player, enemies, clone counts and positions by name or tag.
 */
using System.Linq;
using UnityEngine;

// Starts the example's game with the scripts' static state back at its first values.
public static class TestGame
{
    public static Game Start(int seed = 1)
    {
        ButtonAction.goldTotal = 0;
        ButtonAction.enemyTotal = 0;
        ButtonAction.weaponIndex = 0;
        ButtonAction.isIgnor = false;
        ButtonAction.isShowChallenge = false;
        ButtonAction.isShowReward = false;
        // A new array is made on each start because tests write into its slots.
        ButtonAction.listWeaponEnergy = new[] { 0, 25, 25, 25, 25, 25, 25, 5, 4, 3, 2, 1, 1, 10, 2 };
        PlayerAction.isDestroy = false;
        PlayerAction.showLine = false;
        PlayerAction.isRollKick = false;
        PlayerAction.isFlyKick = false;
        PlayerAction.isFlyHit = false;
        EnemyControl.isPower = false;
        SmoothFollow.isBounded = false;
        LineScript.distance = 15f;
        var game = new Game(seed);
        game.Run("wait 1");
        return game;
    }

    // Walks right into the first wave and stands in reach of its first enemy.
    public static EnemyControl MeetEnemy(Game game)
    {
        game.Run("Right 200");
        game.Run("wait 30");
        return Enemies().First();
    }

    public static GameObject Player
    {
        get { return GameObject.Find("Player"); }
    }

    public static PlayerAction Action
    {
        get { return Player.GetComponent<PlayerAction>(); }
    }

    public static string State(GameObject o)
    {
        return o.GetComponent<Animator>().currentState;
    }

    public static EnemyControl[] Enemies()
    {
        // Any object tagged Enemy that has no EnemyControl gives a null entry.
        return GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<EnemyControl>()).ToArray();
    }

    public static int Count(string name)
    {
        // Only active objects are counted, so deactivated clones with that name are left out.
        return Engine.objects.Count(o => o.activeInHierarchy && o.name == name);
    }

    public static float X(string name)
    {
        return GameObject.Find(name).transform.position.x;
    }
}
