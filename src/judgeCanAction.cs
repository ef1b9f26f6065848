/*
 * Gate node that lets actions proceed unless the game is complete or another man already chases
 * the player while this man has a HandMan.
 */
using TheKiwiCoder;
using UnityEngine;

[System.Serializable]
public class judgeCanAction : ActionNode
{	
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
		if(GameManager.instance.Game_State == game_state.complete) return State.Failure;
		if(GameManager.instance.player.Chasedman != null && context.man.HandMan != null && GameManager.instance.player.Chasedman != context.man) return State.Failure;
		return State.Success;
	}
}
