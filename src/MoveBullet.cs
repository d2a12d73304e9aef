/*
 * Moves a bullet along its facing each physics step at speed units per second and removes it after
 * six seconds.
 */
using UnityEngine;

public class MoveBullet : MonoBehaviour
{
    public Rigidbody2D rb;
    public float speed;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        Destroy(gameObject, 6);
    }
    void FixedUpdate()
    {
        transform.position += transform.up * speed * Time.deltaTime;
    }

}
