/*
 * Drives one enemy. Every physics step it turns toward the player, speeds up toward it unless a
 * stop sensor holds it, and fires while inside a shoot sensor once its cooldown runs out. Player
 * bullets cut its health by a random amount scaled by GameManager.BulletMod. On death it hides
 * itself, disables its collider and script, and lowers Spawner.CurEntities. It calls
 * GameManager.WaveDone when the wave's full quota has spawned and no enemies remain alive.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public GameObject player;
    public GameObject bullet;
    public GameObject Shoot;
    public GameObject particle;
    public GameObject bigparticle;
    public GameObject GameManagerobj;
    public GameManager gameManager;
    public int enemyType;
    public int timestoshoot;
    public float angle;
    public float curcooldown;
    public float cooldown =1.5f;
    public float acceleration = 2f;
    public float maxSpeed = 3f;
    private float currentSpeed = 0f;
    public bool canShoot;
    public float health=100;
    public bool canMove =true;
    public bool isdead;
    public AudioSource AudioSource;
    public AudioClip Hit;
    public AudioClip Dead;
    void Start()
    {
        GameManagerobj = GameObject.Find("GameManager");
        gameManager = GameManagerobj.GetComponent<GameManager>();
        player = GameObject.Find("Player");
        // curcooldown takes the inspector cooldown before the type switch below may randomize
        // cooldown, so a randomized value applies only from the second shot.
        curcooldown = cooldown;
        acceleration = Random.Range(2f, 4f);
        maxSpeed = Random.Range(4f, 5f);
        // Types 1 and 3 reload in 1.5 to 2.5 seconds and type 2 in 0.2 to 0.6 seconds; type 0 and
        // any other type keep the inspector cooldown.
        switch (enemyType)
        {
            case 0:
                break;
            case 1:
                cooldown = Random.Range(1.5f, 2.5f);
                break;
            case (2):

                cooldown = Random.Range(0.2f, 0.6f);
                break;
            case (3):
                cooldown = Random.Range(1.5f, 2.5f);
                break;
            default:
                break;
        }
    }

    void FixedUpdate()
    {
        // Facing is recomputed every step, so angle, read from the z Euler angle, keeps tracking
        // the player for aiming.
        Vector2 direction = player.transform.position - transform.position;
        transform.rotation = Quaternion.FromToRotation(Vector2.up, direction);
        curcooldown -= Time.deltaTime;
        angle = transform.rotation.eulerAngles.z;
        if (canMove == true)
        {
            // Speed ramps toward maxSpeed by acceleration per second, e.g. an acceleration of 3
            // reaches a maxSpeed of 4.5 in 1.5 seconds.
            currentSpeed = Mathf.MoveTowards(currentSpeed, maxSpeed, acceleration * Time.deltaTime);
            Vector3 moveDirection = direction.normalized * currentSpeed * Time.deltaTime;
            transform.position += moveDirection;
        }
        if (canShoot == true && curcooldown < 0)
        {
            // Types 1 and 2 fire one bullet from the Shoot point. Other types fire timestoshoot +
            // 1 bullets from the centre, each spread up to 15 degrees either way, e.g.
            // timestoshoot 3 gives 4 bullets.
            if (enemyType == 1 || enemyType == 2)
            {
                Instantiate(bullet, Shoot.transform.position, Quaternion.Euler(0, 0, angle));
            }
            else
            {
                for (int i = 0; i <= timestoshoot; i++)
                {
                    float RandomRotation = Random.Range(-15f, 15f);
                    Instantiate(bullet, transform.position, Quaternion.Euler(0, 0, (angle+ RandomRotation)));
                }

            }
            curcooldown = cooldown;

        }
        }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("StopSensor"))
        {
            canMove = false;
            currentSpeed = 0f;
        }
        else if (collision.CompareTag("PlrBullet"))
        {
            // With BulletMod 1.2 a hit removes between 36 and 72 health, so a fresh 100-health
            // enemy always survives its first hit; health must drop below 0, not just reach it.
            health = health - Random.Range(30 * GameManager.BulletMod, 60 * GameManager.BulletMod);
            Destroy(collision.gameObject);
            if (health < 0)
            {
                // isdead makes the death steps run only once, even if more hits arrive before the
                // object is destroyed.
                if (isdead == false)
                {
                    isdead = true;
                    Instantiate(bigparticle, transform.position, Quaternion.identity);
                    AudioSource.PlayOneShot(Dead);
                    gameObject.GetComponent<SpriteRenderer>().enabled = false;
                    gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                    this.gameObject.GetComponent<EnemyController>().enabled = false;
                    Spawner.CurEntities--;
                    // The wave ends only when spawning has reached the quota and this was the last
                    // live enemy.
                    if (Spawner.WaveEntities == gameManager.WaveEnemies && Spawner.CurEntities == 0)
                    {
                        gameManager.WaveDone();
                    }
                    // Destroying after two seconds rather than at once keeps this object's
                    // AudioSource alive while the death sound plays.
                    Destroy(gameObject, 2);
                }
            }
            else
            {
                Instantiate(particle, collision.transform.position, Quaternion.identity);
                AudioSource.PlayOneShot(Hit);
            }
        }
        else if (collision.CompareTag("ShootSensor"))
        {
            canShoot = true;
        }
    }

    /// <summary>
    /// Leaving a sensor restores movement or stops shooting; because currentSpeed was zeroed on
    /// entry, movement resumes from rest.
    /// </summary>
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("StopSensor"))
        {
            canMove = true;
        }
        else if (collision.CompareTag("ShootSensor"))
        {
            canShoot = false;
        }
    }

}
