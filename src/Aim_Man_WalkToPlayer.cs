/*
 * Behaviour tree action that walks this man toward the player each tick. It fails when SetCanMove
 * is set, the man is beyond MaxChaseDistance from SpawnPos, the game is complete, or the player's
 * CloseAllAction is set.
 */
using TheKiwiCoder;
using UnityEngine;

[System.Serializable]
public class Aim_Man_WalkToPlayer : ActionNode
{
	[SerializeField]
	private float JudgeDistance = 100f;

	[SerializeField]
	private float ArriveDistance = 1f;
	
	[SerializeField]
	private float MaxChaseDistance = 100f;
	
	/// <summary>
	/// start node execute
	/// </summary>
	protected override void OnStart() {}

	protected override void OnStop() {}

	/// <summary>
	/// update node execute
	/// </summary>
	protected override State OnUpdate()
	{
		if(context.man.SetCanMove) return State.Failure;
		if(Vector2.Distance(context.man.SpawnPos,context.man.m_Transform.position) > MaxChaseDistance) return State.Failure;
		if(GameManager.instance.Game_State == game_state.complete) return State.Failure;
		if(GameManager.instance.player.CloseAllAction) return State.Failure;
		Vector2 target = new Vector2(GameManager.instance.player.m_Transform.position.x,GameManager.instance.player.m_Transform.position.y);
		Vector2 curPos = new Vector2(context.transform.position.x,context.transform.position.y);
		float curY_dis = MyTools.GetAbs(target.y - curPos.y); //判断玩家上下距离
		float two_distance = Vector2.Distance(target,curPos);
		// Arrival needs both the straight-line distance within ArriveDistance and the vertical gap
		// within the map's Y tolerance, so the player now becomes HandMan and chasing stops.
		if(two_distance <= ArriveDistance && curY_dis <= MapManager.instance.Map_Y_Judge){
			context.man.HandMan = GameManager.instance.player;
			context.man.ChaseMan = null;
			return State.Success;
		}else if(two_distance <= JudgeDistance){
			context.man.ChaseMan = GameManager.instance.player;
			// Aims at a point ArriveDistance right of and 0.10 above the player: player (2,0),
			// ArriveDistance 1 gives (3,0.1).
			context.man.Direction = (target + Vector2.right * ArriveDistance + Vector2.up * 0.10f - (Vector2)context.transform.position).normalized;
			Vector3 newPosition = context.transform.position + (Vector3) (context.man.Direction * Time.deltaTime * context.man.moveSpeed);
            // Keeps the man inside x -8.42 to 1000 and y -4.9 to 0.25.
            context.transform.position = new Vector3(Mathf.Clamp(newPosition.x, -8.42f, 1000f), Mathf.Clamp(newPosition.y,-4.9f, 0.25f), newPosition.z);
			return State.Running;
		}
		// A player beyond JudgeDistance is ignored.
		return State.Failure;
	}
}
