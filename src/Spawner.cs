/*
 * Spawns enemies around each object tagged Spawner, and every spawner shares the static
 * CurEntities and WaveEntities counters. Each physics step a spawner counts down its timer. It
 * spawns only when its timer is below zero and no higher than the lowest timer among all spawners,
 * while live enemies stay under MaxEntities and the wave total stays under
 * GameManager.WaveEnemies. EnemyController lowers CurEntities when an enemy dies.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject[] enemys;
    public GameObject[] spawners;
    public float cooldown = 4f;
    public float curcooldown;
    public float SpawnEnemy = 2f;
    public float MaxEntities = 30f;
    public float Debug;
    public static float CurEntities;
    public static float WaveEntities;
    public GameManager GameManager;
    void Start()
    {
        // WaveEntities restarts every wave, but CurEntities is reset only by GameManager on wave
        // 1.
        WaveEntities = 0;
        curcooldown = cooldown;
        // The live-enemy cap grows with the wave, e.g. wave 5 allows 14 live enemies.
        MaxEntities = 4f+ (GameManager.Wave * 2) ;
        spawners = GameObject.FindGameObjectsWithTag("Spawner");

    }

    void FixedUpdate()
    {
        float lowestCurCooldown = float.MaxValue;
        // Finds the lowest timer across all spawners, this one included, so only the spawner
        // furthest along its countdown fires.
        foreach (GameObject spawner in spawners)
        {
            Spawner spawnerComponent = spawner.GetComponent<Spawner>();
            float spawnerCurCooldown = spawnerComponent.curcooldown;

            if (spawnerCurCooldown < lowestCurCooldown)
            {
                lowestCurCooldown = spawnerCurCooldown;
            }
        }
        Debug =CurEntities;
        curcooldown -= Time.deltaTime;
        if (curcooldown < 0 &&CurEntities < MaxEntities && curcooldown <=lowestCurCooldown&&WaveEntities< GameManager.WaveEnemies)
        {
            for (int i = 0; i <SpawnEnemy ; i++)
            {
                // Checked again inside the loop so a batch of SpawnEnemy enemies can't push the
                // live count past MaxEntities.
                if (CurEntities < MaxEntities)
                {
                    // Waves 1 and 2 use only enemys[0], waves 3 to 5 the first two prefabs, and
                    // later waves any prefab; the int Random.Range excludes its upper bound.
                    if (GameManager.Wave < 3)
                    {
                        Instantiate(enemys[0], new Vector3(transform.position.x + Random.Range(-5f, 5f), transform.position.y + Random.Range(-5f, 5f), 0), Quaternion.identity);
                    }
                    else if (GameManager.Wave < 6) 
                    {
                        Instantiate(enemys[Random.Range(0, 2)], new Vector3(transform.position.x + Random.Range(-5f, 5f), transform.position.y + Random.Range(-5f, 5f), 0), Quaternion.identity);
                    }
                    else
                    {
                        Instantiate(enemys[Random.Range(0, enemys.Length)], new Vector3(transform.position.x + Random.Range(-5f, 5f), transform.position.y + Random.Range(-5f, 5f), 0), Quaternion.identity);
                    }                   
                    CurEntities++;
                    WaveEntities++;
                }
            }
            curcooldown = cooldown;
        }
    }

}
