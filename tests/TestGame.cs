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
        ButtonAction.listWeaponEnergy = new[] { 0, 25, 25, 25, 25, 25, 25, 5, 4, 3, 2, 1, 1, 10, 2 };
        PlayerAction.isDestroy = false;
        PlayerAction.showLine = false;
        EnemyControl.isPower = false;
        SmoothFollow.isBounded = false;
        LineScript.distance = 15f;
        var game = new Game(seed);
        game.Run("wait 1");
        return game;
    }
}
