/*
 * Drives the player with taps, holds and combos after the intro and checks his attacks. It covers
 * hand and foot clips taking turns, the four combos and their pooled effects, the running dashes
 * and their cooldown, and being knocked down and getting up. Each enemy is placed one unit ahead
 * of the player so that swings reach it, and its Health and clip show which swings landed.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class FightTests
{
    [Fact]
    public void HandAndFootTakeTurnsAndHitOncePerSwing()
    {
        Play.AfterIntro();
        chucaoji mower = Play.Find<chucaoji>("chucaoji");
        Play.Place(mower, Play.Player.m_Transform.position.x + 1);
        Play.Tap("j");
        Assert.Equal("hand_1", Play.Clip(Play.Player));
        Play.Wait(0.3f);
        // From 5 health, each landed hand hit takes 1, leaving 4 here and 3 after hand_2.
        Assert.Equal(4, mower.Health);
        Assert.Equal("getattack", Play.Clip(mower));
        Play.Wait(0.3f);
        Play.Tap("j");
        Assert.Equal("hand_2", Play.Clip(Play.Player));
        Play.Wait(0.6f);
        Assert.Equal(3, mower.Health);
        // A swing that lands nothing ends the key sequence, so the feet start afresh.
        Play.Place(mower, 26);
        Play.Tap("j");
        Play.Wait(0.6f);
        Play.Place(mower, Play.Player.m_Transform.position.x + 1);
        Play.Tap("k");
        Assert.Equal("foot_1", Play.Clip(Play.Player));
        Play.Wait(0.6f);
        Play.Tap("k");
        Assert.Equal("foot_2", Play.Clip(Play.Player));
        Play.Wait(0.6f);
        // The two foot hits take 3 down to 1, and the missed j at x 26 took nothing.
        Assert.Equal(1, mower.Health);
    }

    [Fact]
    public void CombosPlayTheirClipsAndTheirEffectsGoBackToThePool()
    {
        Play.AfterIntro();
        Player player = Play.Player;
        Aimman police = Play.Find<Aimman>("Aimman");
        Play.Place(police, player.m_Transform.position.x + 1);
        Play.Combo("jjk");
        Assert.Equal("belch", Play.Clip(player));
        Pop pop = Play.Find<Pop>("Pop(Clone)");
        Assert.True(pop.gameObject.activeSelf);
        Play.Wait(1);
        // Being inactive after 1 s shows that the Pop effect was given back to the pool and not
        // left active in the scene.
        Assert.False(pop.gameObject.activeSelf);
        // The belch is a HappyAttack.
        Assert.Equal("happy", Play.Clip(police));
        Play.Place(police, 12, 0.25f);

        Play.Combo("kkj");
        Assert.Equal("mucus", Play.Clip(player));
        Assert.True(Play.Find<lovefx>("lovefx(Clone)").gameObject.activeSelf);
        Play.Wait(1);

        Play.Combo("jkj");
        Assert.Equal("rainbow", Play.Clip(player));
        Play.Wait(0.1f);
        rainbowloop loop = Play.Find<rainbowloop>("rainbowloop(Clone)");
        Assert.True(loop.gameObject.activeSelf);
        Play.Wait(1);
        Assert.False(loop.gameObject.activeSelf);

        Play.Combo("kjk");
        Assert.Equal("food", Play.Clip(player));
        Play.Wait(0.4f);
        foodfx food = Play.Find<foodfx>("foodfx(Clone)");
        Vector3 start = food.m_Transform.position;
        Play.Wait(0.3f);
        // Between 0.4 and 0.7 s after the combo, the food effect must move to a larger x.
        Assert.True(food.m_Transform.position.x > start.x);

        // A landed hit keeps the keys 0.7 s only: later, k, k, j is mucus again.
        Play.Wait(0.5f);
        Play.Place(player, 19, 0.25f);
        Play.Combo("j", 1.5f);
        Play.Combo("kkj");
        Assert.Equal("mucus", Play.Clip(player));
    }

    [Fact]
    public void DashesWhileRunningWithACooldown()
    {
        Play.AfterIntro();
        Player player = Play.Player;
        chucaoji mower = Play.Find<chucaoji>("chucaoji");
        // Raising health to 10 leaves room to count the belly dash's hits: going from 10 to 5
        // means five hits of 1.
        mower.Health = 10;
        Play.Place(mower, player.m_Transform.position.x + 1);
        // Standing still, the belly dash keeps the mower in reach: it lands five hits at most.
        Keyboard.Press("shift");
        Play.Combo("j", 1.6f);
        Assert.Equal(5, mower.Health);
        // A second dash while the first one's clip is still current ends at once.
        Play.Combo("j");
        Keyboard.Release("shift");
        float x = player.m_Transform.position.x;
        Play.Hold("d", 1);
        // After shift is released, a 1 s hold of d must carry the player more than one unit to the
        // right.
        Assert.True(player.m_Transform.position.x > x + 1);

        Aimman police = Play.Find<Aimman>("Aimman");
        Keyboard.Press("shift");
        Keyboard.Press("d");
        Play.Wait(0.5f);
        x = player.m_Transform.position.x;
        // The police is placed 2 units ahead of where the run has brought the player.
        Play.Place(police, x + 2);
        Play.Tap("k");
        Assert.Equal("shovel", Play.Clip(player));
        Play.Wait(0.3f);
        Assert.Equal("getattackfly", Play.Clip(police));
        Play.Wait(0.5f);
        // In the 0.8 s after the k tap, the shovel must have moved the player 6 to 10 units in x.
        Assert.InRange(player.m_Transform.position.x - x, 6, 10);
        // The clip has ended: the next dash waits 0.6 s.
        Play.Tap("j");
        Assert.NotEqual("bellyattack", Play.Clip(player));
        Play.Wait(0.7f);
        Play.Tap("j");
        Assert.Equal("bellyattack", Play.Clip(player));
        Keyboard.Release("d");
        Keyboard.Release("shift");
    }

    [Fact]
    public void AHitKnocksThePlayerDownAndHeGetsUp()
    {
        Play.AfterIntro();
        Player player = Play.Player;
        // The hit direction points up as well as left, and 0.1 s later the player is in the air
        // above the ground line at y -2.
        player.GetAttack(new Vector2(-1, 1));
        Assert.Equal("getattack", Play.Clip(player));
        Play.Wait(0.1f);
        Assert.True(player.IsFly);
        Assert.True(player.m_Transform.position.y > -2);
        Play.Wait(0.5f);
        Assert.False(player.IsFly);
        // Precision 3 rounds to three decimals, so the landing y must round to -2.000.
        Assert.Equal(-2, player.m_Transform.position.y, 3);
        Assert.Equal("liedown", Play.Clip(player));
        // Lying down still counts as an action, and control comes back with idle 1 s later.
        Assert.True(player.Action);
        Play.Wait(1);
        Assert.False(player.Action);
        Assert.True(player.cancontrol);
        Assert.Equal("idle", Play.Clip(player));
    }
}
