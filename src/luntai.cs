/*
 * A trigger that ends the level when any collider enters it. The player is moved to a fixed spot,
 * turned left and put to sleep, and the game state is set to complete.
 */
using UnityEngine;

public class luntai : MonoBehaviour
{
    bool over ;
    private void OnTriggerEnter2D(Collider2D other) {
        over = true;
        GameManager.instance.player.SetCanMove = true;
        GameManager.instance.player.m_Transform.position = new Vector3(278.51f,-3.2600002f,-0.326f);
        GameManager.instance.player.Direction = Vector2.left;
        GameManager.instance.player.Sleep();
        GameManager.instance.Game_State = game_state.complete;
    }
}
