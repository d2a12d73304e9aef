using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves the player with the movement axes, takes hits from enemy bullets and, at death, stores the
/// best wave and goes back to the menu.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public float speed = 6f;
    public float health = 100;
    public float damage = 1;
    void Update()
    {
        // SpeedMod goes up with the "Faster Speed" upgrade.
        Vector3 move = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);
        transform.position += move * speed * GameManager.SpeedMod * Time.deltaTime;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("EnemyBullet"))
        {
            // HealthMod goes down with the "Stronger Health" upgrade, so each hit takes less.
            health -= damage * GameManager.HealthMod;
            Destroy(collision.gameObject);
            if (health <= 0)
            {
                // BestWave is read as a float by BestWave.cs.
                if (GameManager.Wave > PlayerPrefs.GetFloat("BestWave"))
                {
                    PlayerPrefs.SetFloat("BestWave", GameManager.Wave);
                }
                PlayerPrefs.Save();
                SceneManager.LoadScene("Menu");
            }
        }
    }
}
