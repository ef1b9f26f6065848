/*
 * Three behaviour-tree action nodes drive the chucaoji enemy through context.man. The walk node
 * chases the player while near and, once in reach, stores the player in HandMan. The attack node
 * then calls Attack, which on chucaoji sets Action. The judge node keeps running until Action
 * clears, so the tree order gives walk, attack, wait.
 */
using DarkTonic.MasterAudio;
using TheKiwiCoder;
using UnityEngine;

public class chucaoji_actionjudge : ActionNode
{
    [SerializeField] float MaxChaseDistance = 5f;
    [SerializeField] float ArriveDistance = 1f;
    [SerializeField] float JudgeDistance = 2f;
    protected override void OnStart()
    {
    }

    protected override void OnStop()
    {
    }

    protected override State OnUpdate()
    {
        // Succeeds only once Action is false again; chucaoji.Attack clears it two seconds after
        // its dash ends.
        if (context.man.Action == false) return State.Success;
        return State.Running;
    }
}

/// <summary>
/// Attacks once the walk node has set HandMan.
/// </summary>
[System.Serializable]
public class chucaoji_attack : ActionNode
{
    protected override void OnStart()
    {
    }

    protected override void OnStop()
    {
    }

    protected override State OnUpdate()
    {
        // HandMan is set only when the walk node reaches the player; with no target the node fails
        // rather than attacking.
        if (context.man.HandMan == null) return State.Failure;
        context.man.Attack();
        return State.Success;
    }
}

[System.Serializable]
public class chucaoji_walktoplayer : ActionNode
{
    [SerializeField] float MaxChaseDistance = 5f;
    [SerializeField] float ArriveDistance = 1f;
    [SerializeField] float JudgeDistance = 2f;
    protected override void OnStart()
    {
    }

    protected override void OnStop()
    {
    }

    protected override State OnUpdate()
    {
        // Gives up when SetCanMove is set, when the enemy is more than MaxChaseDistance from
        // SpawnPos, or during plot state.
        if (context.man.SetCanMove) return State.Failure;
        if (Vector2.Distance(context.man.SpawnPos, context.man.m_Transform.position) > MaxChaseDistance) return State.Failure;
        if (GameManager.instance.Game_State == game_state.plot) return State.Failure;
        Vector2 playerpos = new Vector2(GameManager.instance.player.m_Transform.position.x, GameManager.instance.player.m_Transform.position.y);
        Vector2 thingpos = new Vector2(context.transform.position.x, context.transform.position.y);
        // The vertical gap is tested against Map_Y_Judge (0.4), so a player within ArriveDistance
        // but on another row is not counted as reached.
        float Y = MyTools.GetAbs(playerpos.y - thingpos.y);
        float distance = Vector2.Distance(playerpos, thingpos);
        if (distance <= ArriveDistance && Y <= MapManager.instance.Map_Y_Judge)
        {
            context.man.HandMan = GameManager.instance.player;
            context.man.ChaseMan = null;
            return State.Success;
        }
        else if (distance <= JudgeDistance)
        {
            context.man.ChaseMan = GameManager.instance.player;
            // Aims ArriveDistance to the player's right and 0.1 up. E.g. player (3,0), enemy
            // (1.5,0): distance 1.5 lies between 1 and 2, so it heads for (4,0.1).
            context.man.Direction = ((playerpos + Vector2.right * ArriveDistance + Vector2.up * 0.1f) - (Vector2)context.transform.position).normalized;
            var newpos = context.transform.position + (Vector3)(context.man.Direction * Time.deltaTime * context.man.moveSpeed);
            // Keeps the enemy inside x -8.42 to 1000 and y -4.9 to 0.25.
            context.transform.position = new Vector3(Mathf.Clamp(newpos.x, -8.42f, 1000f), Mathf.Clamp(newpos.y, -4.9f, 0.25f), newpos.z);
            return State.Running;
        }
        return State.Failure;
    }
}
