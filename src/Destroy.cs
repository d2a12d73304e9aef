/*
 * Turns a spawned object once at start to face the player, then removes it two seconds later.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
    public GameObject player;
    void Start()
    {
        Vector2 direction = player.transform.position - transform.position;
        transform.rotation = Quaternion.FromToRotation(Vector2.up, direction);
        Destroy(this.gameObject, 2);
    }
}
