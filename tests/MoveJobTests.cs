/*
 * Drives the player with scripted input on a fresh game and checks walking, facing, camera
 * following, the punch and kick combos and the moves made with a second finger. Each test begins
 * with TestGame.Start, so static fields such as SmoothFollow.isBounded start false. State is read
 * from the player's Animator state name and from object positions.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static TestGame;

public class MoveJobTests
{
    [Fact]
    public void WalkMovesTurnsAndTheCameraFollowsOutsideMinBoundCamera()
    {
        var game = Start();
        float cameraX = X("Main Camera");
        game.Run("Right 10");
        Assert.True(X("Player") > -9.5f);
        Assert.Equal("Run", State(Player));
        // After ten steps to the right the camera is still bounded: it stays put while minBound
        // sits two units left of ColliderCamera.
        Assert.True(SmoothFollow.isBounded);
        Assert.Equal(cameraX, X("Main Camera"));
        Assert.Equal(X("ColliderCamera") - 2, X("minBound"));
        game.Run("Right 60");
        Assert.False(SmoothFollow.isBounded);
        Assert.Equal(X("Player"), X("Main Camera"));
        float x = X("Player");
        game.Run("Left 10");
        Assert.True(X("Player") < x);
        Assert.True(Player.transform.localScale.x < 0);
        // Walking left makes localScale.x negative, sets isBack and turns LineScript.distance from
        // 15 to -15; key D turns both back again.
        Assert.True(Action.isBack);
        Assert.Equal(-15f, LineScript.distance);
        game.Run("key D 10");
        Assert.True(Player.transform.localScale.x > 0);
        Assert.Equal(15f, LineScript.distance);
        game.Run("wait 40");
        Assert.Equal("Idle", State(Player));
        float wall = X("minBound");
        // Walking left long enough pins the player one unit right of the wall, and the camera and
        // minBound do not move.
        game.Run("Left 300");
        Assert.Equal(wall + 1, X("Player"), 3);
        Assert.Equal(cameraX, X("Main Camera"), 3);
        Assert.Equal(wall, X("minBound"), 3);
        EventSystem.current.currentSelectedGameObject = null;
        // A single moved touch, with nothing selected, must not keep key D from moving the player
        // off the wall.
        Input.touches = new[] { new Touch { fingerId = 0, phase = TouchPhase.Moved } };
        game.Run("key D 1");
        Assert.True(X("Player") > wall + 1);
    }

    [Fact]
    public void PunchesRunTheComboHurtTheEnemyAndGiveMana()
    {
        var game = Start();
        var enemy = MeetEnemy(game);
        // Mana is zeroed first, so the later check shows that a landed punch adds mana.
        Action.CurrenManaPower = 0;
        int health = enemy.currentHealth;
        game.Run("Punch 3");
        Assert.Equal("hit1", State(Player));
        Assert.Equal("Stomach", State(enemy.gameObject));
        Assert.True(enemy.currentHealth < health);
        Assert.True(Action.CurrenManaPower > 0);
        game.Run("Punch 30");
        Assert.Equal("hit2", State(Player));
        game.Run("Punch 3");
        Assert.Equal("hit3", State(Player));
    }

    [Fact]
    public void KicksRunTheComboAndTheSixthKickJumps()
    {
        var game = Start();
        for (int i = 1; i <= 6; i++)
        {
            float y = Player.transform.position.y;
            game.Run("Kick 5");
            Assert.Equal("kick" + i, State(Player));
            // Only the sixth kick lifts the player more than 0.2 above where it started; after
            // that, the next kick starts the combo again at kick1.
            Assert.Equal(i == 6, Player.transform.position.y > y + 0.2f);
            game.Run("wait 60");
        }
        game.Run("Kick 5");
        Assert.Equal("kick1", State(Player));
    }

    [Fact]
    public void ASecondFingerFliesAndJumpAfterMovingRollKicks()
    {
        var game = Start();
        // Holding a move and an attack together long enough gives kickfly or hitfly; hitfly
        // carries the player more than six units forward within five more steps.
        game.Run("Right+Kick 41");
        Assert.Equal("kickfly", State(Player));
        game.Run("wait 60");
        float x = X("Player");
        game.Run("Right+Punch 41");
        Assert.Equal("hitfly", State(Player));
        game.Run("wait 5");
        Assert.True(X("Player") > x + 6);
        game.Run("wait 60");
        game.Run("Right 20");
        float y = Player.transform.position.y;
        game.Run("Jump 5");
        Assert.Equal("rolekick", State(Player));
        Assert.True(Player.transform.position.y > y + 0.2f);
        game.Run("wait 60");
        // Two touches that are both over UI must not block keyboard movement.
        EventSystem.current.pointersOverUI.UnionWith(new[] { 0, 1 });
        EventSystem.current.currentSelectedGameObject = null;
        Input.touches = new[] { new Touch { fingerId = 0 }, new Touch { fingerId = 1 } };
        game.Run("key D 40");
        x = X("Player");
        game.Run("key D 10");
        Assert.True(X("Player") > x);
    }
}
