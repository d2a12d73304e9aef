/*
 * Each physics step rotates this object toward the mouse's world position and stores that z angle
 * in angle, which ShootBullet reads for aiming.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    public float angle;
    void FixedUpdate()
    {
        Vector3 mousePos = Input.mousePosition;
        mousePos = Camera.main.ScreenToWorldPoint(mousePos);
        Vector2 direction = mousePos - transform.position;
        transform.rotation = Quaternion.FromToRotation(Vector2.up, direction);
        angle = transform.rotation.eulerAngles.z;
    }
}
