/*
 * Tests for the level's hazards, which each hit the player once. Each test places the player on
 * the row next to an object and plays frames while capturing console output. It then checks the
 * printed "[anim]" and "[sound]" lines and the object's position. The map's reset is reached by
 * moving the player to x = 0 and waiting 0.1 s, or by calling Reset directly. Most tests
 * deactivate the Car before touching anything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class TrapTests
{
    /// <summary>Puts the player just left of the object on the row and plays the seconds.</summary>
    static string Touch(Component thing, float seconds = 1, float dx = -0.5f)
    {
        // Place keeps the player on row y = -2, and dx = -0.5 puts him half a unit left of the
        // object; a positive dx puts him to its right.
        Play.Place(Play.Player, thing.transform.position.x + dx);
        return Play.Printed(() => Play.Wait(seconds));
    }

    [Fact]
    public void EachTrapAttacksOnTouchAndHitsOnceUntilReset()
    {
        Play.AfterIntro();
        Play.Find<Car>("Car").gameObject.SetActive(false);
        // Hazards that play an extra sound on the hit, keyed by object name; any name missing from
        // the table is checked only for its attack clip and the hit sound.
        Dictionary<string, string> sounds = new Dictionary<string, string> { ["gabage"] = "铁垃圾桶", ["boomgabage"] = "boom", ["fridge"] = "沙袋", ["Tree"] = "铁垃圾桶" };
        foreach (string name in new[] { "trap", "gabage", "boomgabage", "fridge", "Tree" })
        {
            Trap trap = Play.Find<Trap>(name);
            string printed = Touch(trap);
            Assert.Contains($"[anim] {name}: attack_1", printed);
            Assert.Contains("[sound] pounch", printed);
            if (sounds.ContainsKey(name)) Assert.Contains($"[sound] {sounds[name]}", printed);
            // An immediate second touch must print no hit sound, because a hazard hits only once
            // until it is reset.
            Assert.DoesNotContain("[sound] pounch", Touch(trap));
        }
        // Far away the map resets it; back again, it hits again.
        Play.Place(Play.Player, 0);
        // A tenth of a second at x = 0 is enough for the map to reset the far hazard.
        Play.Wait(0.1f);
        Assert.Contains("[sound] pounch", Touch(Play.Find<Trap>("Tree")));
    }

    [Fact]
    public void TheCarDrivesHitsHidesAndShowsAgainWhenThePlayerIsFar()
    {
        Play.AfterIntro();
        Car car = Play.Find<Car>("Car");
        SpriteRenderer sprite = car.GetComponent<SpriteRenderer>();
        // At x = 31 the car must drive in, play its sound and hit within 2 s, ending between x =
        // 28 and 36.
        Play.Place(Play.Player, 31);
        string printed = Play.Printed(() => Play.Wait(2));
        Assert.Contains("[sound] 车", printed);
        Assert.Contains("[sound] pounch", printed);
        Assert.InRange(car.m_Transform.position.x, 28, 36);
        Play.Place(Play.Player, 35);
        // Reset is called directly with the player at 35; half a second later the car must sit at
        // x = 40 with its sprite hidden.
        car.Reset();
        Play.Wait(0.5f);
        Assert.Equal(40, car.m_Transform.position.x, 2);
        Assert.False(sprite.enabled);
        Play.Place(Play.Player, 0);
        Play.Wait(0.1f);
        // Moving the player far away must show the car's sprite again.
        Assert.True(sprite.enabled);
    }

    [Fact]
    public void BottlesHitOnTheirRowAndFlyOff()
    {
        Play.AfterIntro();
        Play.Find<Car>("Car").gameObject.SetActive(false);
        bottle still = Play.Find<bottle>("bottle");
        // The still bottle must hit within 1.2 s and play both of its sounds, ending at y = 8.
        string printed = Touch(still, 1.2f);
        Assert.Contains("[sound] 酒瓶碰到", printed);
        Assert.Contains("[sound] 酒瓶碎", printed);
        Assert.Contains("[sound] pounch", printed);
        Assert.Equal(8, still.m_Transform.position.y, 1);

        move_bottle rolling = Play.Find<move_bottle>("move_bottle");
        printed = Touch(rolling, 0.1f);
        // The move clip plays on the child object move_bottle_son, not on move_bottle itself.
        Assert.Contains("[anim] move_bottle_son: move", printed);
        Assert.Contains("[sound] 酒瓶滚动", printed);
        Play.Place(Play.Player, 71);
        // With the player away at x = 71, the rolling bottle must settle into idle within 8 s, at
        // y = -2.5.
        Assert.Contains("[anim] move_bottle_son: idle", Play.Printed(() => Play.Wait(8)));
        Assert.Equal(-2.5f, rolling.m_Transform.position.y, 2);
        rolling.Reset();
        // Reset moves the bottle back to y = -1 at once, without a frame being played.
        Assert.Equal(-1, rolling.m_Transform.position.y, 2);
        Touch(rolling, 0.1f);
        printed = Play.Printed(() => Play.Wait(1));
        // The second touch must stop the rolling sounds, hit the player and send the bottle above
        // y = 5.
        Assert.Contains("[sound] stop all on move_bottle", printed);
        Assert.Contains("[sound] pounch", printed);
        Assert.True(rolling.m_Transform.position.y > 5);
    }

    [Fact]
    public void ThrownBallsHitTheirTarget()
    {
        Play.AfterIntro();
        Play.Find<Car>("Car").gameObject.SetActive(false);
        basketball basket = Play.Find<basketball>("basketball");
        Transform ball = Play.Find<Transform>("basketball_ball");
        SpriteRenderer sprite = ball.GetComponent<SpriteRenderer>();
        // The ball's sprite is hidden until a throw; it must show during the throw and hide again
        // at x = 78.
        Assert.False(sprite.enabled);
        Assert.Contains("[sound] pounch", Touch(basket, 0.3f));
        Assert.True(sprite.enabled);
        Play.Wait(0.5f);
        Assert.False(sprite.enabled);
        Assert.Equal(78, ball.position.x, 2);

        tyre roll = Play.Find<tyre>("tyre");
        Transform wheel = Play.Find<Transform>("tyre_ball");
        Assert.Contains("[sound] pounch", Touch(roll));
        Assert.InRange(wheel.position.x, 72, 80);

        aimfootball football = Play.Find<aimfootball>("aimfootball");
        // Exactly one "pounch" must appear within 0.5 s, so the football hits once.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Touch(football, 0.5f), "pounch"));
        Play.Wait(1);
        // One second after the hit the football must have left x = 86.
        Assert.NotEqual(86, football.m_Transform.position.x, 2);
        // It is reset 5 s after its bounce.
        Play.Wait(6);
        // Both x and y must be back at the football's spot of (86, 1).
        Assert.Equal(86, football.m_Transform.position.x, 2);
        Assert.Equal(1, football.m_Transform.position.y, 2);
    }

    [Fact]
    public void PipeSignAndRuinwallPlayTheirClipEvents()
    {
        Play.AfterIntro();
        Play.Find<Car>("Car").gameObject.SetActive(false);
        // The football is deactivated as well as the car before the pipe, sign and wall are
        // tested.
        Play.Find<aimfootball>("aimfootball").gameObject.SetActive(false);
        pipe water = Play.Find<pipe>("pipe");
        string printed = Touch(water);
        Assert.Contains("[anim] pipe: attack_1", printed);
        Assert.Contains("[sound] pounch", printed);
        // After the first pipe touch, six dustfx objects must exist.
        Assert.Equal(6, UnityEngine.Object.FindObjectsOfType<dustfx>().Length);
        // A second touch must play attack_2 rather than attack_1, along with the water sound and
        // another hit.
        printed = Touch(water);
        Assert.Contains("[anim] pipe: attack_2", printed);
        Assert.Contains("[sound] 水声", printed);
        Assert.Contains("[sound] pounch", printed);

        Play.Wait(1);
        sign_2 sign = Play.Find<sign_2>("sign_2");
        Transform bin = Play.Find<Transform>("sign_2_bin");
        // Touched from the right its hand misses; leaving plays attack_2, which throws the bin.
        Assert.Contains("[anim] sign_2: attack_1", Touch(sign, 0.5f, 0.7f));
        // A dx of 6 puts the player well to the right, out of reach of the sign; the thrown bin
        // must land at x = 90.
        printed = Touch(sign, 1, 6);
        Assert.Contains("[anim] sign_2: attack_2", printed);
        Assert.Contains("[sound] 滑铲", printed);
        Assert.Equal(90, bin.position.x, 2);
        // After fly(), the same touch from the right must play attack_3 and hit within 0.05 s.
        Play.Player.fly();
        printed = Touch(sign, 0.05f, 0.7f);
        Assert.Contains("[anim] sign_2: attack_3", printed);
        Assert.Contains("[sound] pounch", printed);

        Play.Wait(1.5f);
        ruinwall wall = Play.Find<ruinwall>("ruinwall");
        Collider2D rubble = Play.Find<Collider2D>("ruinwall_rubble");
        // The wall hit must enable the rubble collider.
        printed = Touch(wall, 1.5f);
        Assert.Contains("[sound] 石墙", printed);
        Assert.Contains("[sound] pounch", printed);
        Assert.True(rubble.enabled);
        Play.Place(Play.Player, 97);
        // From x = 97, two seconds of d must leave the player between 97 and 98, so the rubble
        // stops the walk.
        Play.Hold("d", 2);
        Assert.InRange(Play.Player.m_Transform.position.x, 97, 98);
        wall.Reset();
        // Reset must disable the rubble collider again.
        Assert.False(rubble.enabled);
    }

    [Fact]
    public void FarObjectsAreHiddenAndResetNearOnesShown()
    {
        Play.AfterIntro();
        Trap trap = Play.Find<Trap>("trap");
        // With the player near the start, the trap must be inactive; at x = 20 it must be active.
        Assert.False(trap.gameObject.activeSelf);
        Play.Place(Play.Player, 20);
        Play.Wait(0.1f);
        Assert.True(trap.gameObject.activeSelf);
        trap.m_Transform.position = new Vector3(30, 0);
        Play.Place(Play.Player, 0);
        Play.Wait(0.1f);
        Assert.False(trap.gameObject.activeSelf);
        // Far again, the trap must be hidden and back at x = 34, not at the x = 30 it was moved
        // to.
        Assert.Equal(34, trap.m_Transform.position.x, 2);
    }
}
