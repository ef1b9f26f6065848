/*
 * Level_1 tests that drive the game only through Play. Play.Load or Play.AfterIntro reloads the
 * scene and clears the save file first. Then keys are held for whole numbers of frames, and the
 * test checks the player's position, current clip and speed.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class LevelTests
{
    [Fact]
    public void StartingALevelWakesTheManagersAndPoolsThePrePrefabs()
    {
        // Load has already stepped one frame, so the managers have woken and pooled their objects.
        Play.Load();
        GameManager manager = GameManager.instance;
        Assert.Equal(60, Application.targetFrameRate);
        Assert.True(Play.Find<Transform>("Control").gameObject.activeSelf);
        // Every pre-prefab must be inactive and parented under the pool transform.
        foreach (GameObject star in manager.PrePrefabs)
        {
            Assert.False(star.activeSelf);
            Assert.Same(manager.PoolTransform, star.transform.parent);
        }
    }

    [Fact]
    public void WalkingRunningAndTheWall()
    {
        Play.AfterIntro();
        Player player = Play.Player;
        float start = player.m_Transform.position.x;
        // Holding d for 1 s runs round(1 / FrameTime) frames, so the walk distance is checked as a
        // range rather than an exact value.
        Play.Hold("d", 1);
        Assert.Equal("walk", Play.Clip(player));
        Assert.InRange(player.m_Transform.position.x - start, 1, 3);

        // Shift held with a direction key switches to the run clip, and moveSpeed must read 5.
        Keyboard.Press("shift");
        Keyboard.Press("a");
        Play.Wait(1.5f);
        Assert.Equal("run", Play.Clip(player));
        Assert.Equal(5, player.moveSpeed);
        Keyboard.Release("shift");
        Keyboard.Release("a");
        // The layer-10 wall at x = -4 (half a unit wide) stops the walk left.
        Play.Hold("a", 4);
        Assert.InRange(player.m_Transform.position.x, -3.6f, -3.3f);
        // Walking up and left into the corner of the wall and a ledge above it only stops the walk.
        new GameObject("ledge") { layer = 10 }.AddComponent<BoxCollider2D>().transform.position = new Vector3(-3, -1);
        Play.Place(player, -3, -2.2f);
        Keyboard.Press("a");
        Keyboard.Press("w");
        // If the corner triggered a hit, "pounch" would appear in the captured output.
        string printed = Play.Printed(() => Play.Wait(2));
        Keyboard.Release("a");
        Keyboard.Release("w");
        Assert.DoesNotContain("pounch", printed);
        Assert.InRange(player.m_Transform.position.x, -3.4f, -3.2f);
    }

    [Fact]
    public void TheStageBoundsClampTheWalk()
    {
        Play.AfterIntro();
        Play.Hold("w", 4);
        // Four seconds of w is more than enough to reach the top bound, so y must sit at 0.25 to
        // three decimals.
        Assert.Equal(0.25f, Play.Player.m_Transform.position.y, 3);
    }

    [Fact]
    public void ReleasingDownGlidesAsReleasingUpDoes()
    {
        Play.AfterIntro();
        // After s is released, Direction.y must stay below -0.06 and y must keep falling for 0.2 s
        // more.
        Play.Hold("s", 1);
        Play.Wait(0.2f);
        Assert.True(Play.Player.Direction.y < -0.06f);
        float y = Play.Player.m_Transform.position.y;
        Play.Wait(0.2f);
        Assert.True(Play.Player.m_Transform.position.y < y);
    }
}
