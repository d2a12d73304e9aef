/*
 * Moves this object onto the player's position after each frame's updates.
 */
using UnityEngine;

public class followPlayer : MonoBehaviour
{
   public Transform player;

    void LateUpdate()
    {
        gameObject.transform.position = player.position;
    }

}
