/*
 * Plays the scene from just after the intro and checks each enemy's behaviour: the mower's dash
 * and its reaction to hits, the police grabbing, carrying and throwing the player, the police's
 * reaction to each attack type, the rule that only one enemy acts on a held player, the baton's
 * row check, and the love attack on the plant. Each test places objects found by scene name, lets
 * time pass, then asserts on clips, health, positions or printed lines.
 */
using System.Text.RegularExpressions;
using TheKiwiCoder;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Regex.Escape is needed because the searched lines begin with a bracket, which a raw pattern
    /// would read as a character class; the result counts non-overlapping matches.
    /// </summary>
    static int Count(string printed, string what) => Regex.Matches(printed, Regex.Escape(what)).Count;

    [Fact]
    public void TheMowerWalksUpDashesHitsOnceAndWaits()
    {
        Play.AfterIntro();
        chucaoji mower = Play.Find<chucaoji>("chucaoji");
        Play.Place(Play.Player, 24.5f, 0.25f);
        float dash = 0;
        string printed = Play.Printed(() =>
        {
            Play.Until(() => mower.Action, 2);
            // The moment Action turns on marks the start of the dash, so the 2.1 to 2.3 s window
            // below measures one whole dash and wait.
            dash = Time.time;
            Play.Until(() => !mower.Action, 3);
        });
        // One mower sound and one pounch sound mean that a single dash lands exactly one hit.
        Assert.Equal(1, Count(printed, "[sound] 割草机 on chucaoji"));
        Assert.Equal(1, Count(printed, "[sound] pounch"));
        Assert.InRange(Time.time - dash, 2.1f, 2.3f);
    }

    [Fact]
    public void TheMowerReactsToHitsAndDiesWhenItsHealthIsGone()
    {
        Play.AfterIntro();
        chucaoji mower = Play.Find<chucaoji>("chucaoji");
        // Damage 4 leaves 1, so the mower starts with 5 health, and the next 1-damage hit kills
        // it.
        mower.GetAttack(Vector2.right, 4);
        Assert.Equal("getattack", Play.Clip(mower));
        Assert.Equal(1, mower.Health);
        Play.Wait(0.5f);
        Assert.False(mower.Action);
        mower.GetAttack(Vector2.right, 1);
        Assert.Equal("die", Play.Clip(mower));
        Play.Wait(0.6f);
        Assert.False(mower.gameObject.activeSelf);
    }

    [Fact]
    public void ThePoliceGrabsCarriesAndThrowsThePlayerWhileItsCarDrives()
    {
        Play.AfterIntro();
        Player player = Play.Player;
        Aimman police = Play.Find<Aimman>("Aimman");
        Car car = Play.Find<Car>("Car");
        Play.Place(player, 10.5f, 0.25f);
        Play.Wait(1.5f);
        Assert.True(player.CloseAllAction);
        Assert.Same(police, player.Chasedman);
        // The grab shows up three ways: controls closed, Chasedman set to the police, and the
        // player parented under the baton object named Aimman_weapon.
        Assert.Equal("Aimman_weapon", player.m_Transform.parent.name);
        // Carried to Aimpos (18, -2) at 4 units a second, then shaken and thrown.
        float carried = 0;
        string printed = Play.Printed(() =>
        {
            Play.Until(() => Play.Clip(police) == "shake", 4);
            carried = police.m_Transform.position.x;
            Play.Wait(1.5f);
        });
        // Precision 1 rounds both values to one decimal, so the carry must stop at an x that
        // rounds to 18.0.
        Assert.Equal(18, carried, 1);
        Assert.Contains("[clip] Aimman: shake", printed);
        Assert.Contains("[sound] hu", printed);
        Assert.Contains("[clip] Aimman: throw", printed);
        Assert.Contains("[sound] 车", printed);
        Assert.Null(player.m_Transform.parent);
        Assert.Null(player.Chasedman);
        Assert.True(car.m_Transform.position.x < 40);
    }

    [Fact]
    public void OnlyOneEnemyActsOnAHeldPlayer()
    {
        Play.AfterIntro();
        chucaoji mower = Play.Find<chucaoji>("chucaoji");
        // A one-node tree runs the judgeCanAction check on its own, bound to the mower's context.
        BehaviourTree judge = new BehaviourTree { rootNode = new judgeCanAction() };
        judge.Bind(Context.CreateFromGameObject_Man(mower.gameObject, mower));
        mower.HandMan = Play.Player;
        Assert.Equal(Node.State.Success, judge.Update());
        Play.Player.Chasedman = Play.Find<Aimman>("Aimman");
        // The player is held by the mower but chased by the police, so the check fails; it passes
        // again once Chasedman is the mower itself.
        Assert.Equal(Node.State.Failure, judge.Update());
        Play.Player.Chasedman = mower;
        Assert.Equal(Node.State.Success, judge.Update());
    }

    [Fact]
    public void ThePoliceReactsToEachAttackType()
    {
        Play.AfterIntro();
        Aimman police = Play.Find<Aimman>("Aimman");
        police.GetAttack(Vector2.left, 1, AttackType.NormalAttack);
        Assert.Equal("getattack", Play.Clip(police));
        Play.Wait(0.5f);
        float x = police.m_Transform.position.x;
        police.GetAttack(Vector2.right, 1, AttackType.RepelAttack);
        Assert.True(police.m_Transform.position.x > x);
        Play.Wait(0.5f);
        police.GetAttack(new Vector2(1, 1), 1, AttackType.FlyAttack);
        Assert.Equal("getattackfly", Play.Clip(police));
        Play.Wait(0.05f);
        // This 0-damage NormalAttack comes 0.05 s into the flight and does not replace the
        // getattackfly clip.
        police.GetAttack(Vector2.left, 0, AttackType.NormalAttack);
        Assert.Equal("getattackfly", Play.Clip(police));
        Play.Wait(1.5f);
        Assert.False(police.issky);
        police.GetAttack(Vector2.left, 0, AttackType.HappyAttack);
        Assert.Equal("happy", Play.Clip(police));
        Assert.True(Play.Find<HappyFx>("HappyFx(Clone)").gameObject.activeSelf);
        Play.Wait(1.6f);
        x = police.m_Transform.position.x;
        // A LoveAttack from the right sends the police to a smaller x, against the hit direction.
        police.GetAttack(Vector2.right, 0, AttackType.LoveAttack);
        Assert.True(Play.Find<lovebackfx>("lovebackfx(Clone)").gameObject.activeSelf);
        Play.Wait(1);
        Assert.True(police.m_Transform.position.x < x);
        // The three 1-damage hits and the three 0-damage ones leave 2 health.
        Assert.Equal(2, police.Health);
    }

    [Fact]
    public void TheBatonHitsThePlayerOnlyOnHisRow()
    {
        Play.AfterIntro();
        Aimman police = Play.Find<Aimman>("Aimman");
        Baton baton = Play.Find<Baton>("Aimman_weapon");
        Play.Place(Play.Player, 40);
        // This swing has the same x as the one that hits below, so only the y given here makes it
        // miss.
        Play.Place(police, 39.4f, -2.45f);
        Assert.False(baton.Attack(1));
        // The miss leaves nothing behind for a swing that reaches no one.
        Play.Place(police, 30);
        Assert.False(baton.Attack(1));
        Play.Place(police, 39.4f);
        Assert.True(baton.Attack(1));
        Assert.Equal("getattack", Play.Clip(Play.Player));
    }

    [Fact]
    public void ALoveAttackGrowsThePlantAndLiftsTheWoodBox()
    {
        Play.AfterIntro();
        siyecapo plant = Play.Find<siyecapo>("siyecapo");
        Transform box = Play.Find<Transform>("woodbox");
        Play.Place(Play.Player, 19, 0.25f);
        Play.Combo("kkj", 0.25f);
        Assert.Equal("mucus", Play.Clip(Play.Player));
        Play.Wait(0.8f);
        Assert.Equal("growup", Play.Clip(plant));
        // Vector2's tolerant equality is used here, so the area collider's offset only has to lie
        // within about 1e-5 of (1.87, -2.25).
        Assert.Equal(new Vector2(1.87f, -2.25f), Play.Find<PolygonCollider2D>("siyecapo_area").offset);
        // The box must reach a y of 11 to two decimals.
        Assert.Equal(11, box.position.y, 2);
    }
}
