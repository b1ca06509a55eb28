/*
 * Spawns enemies on a ring around the world origin at a set interval, capped by a live count that
 * EnemyHealth lowers through EnemyDestroyed. A second coroutine switches on dynamic mode after
 * sixty seconds. From then on, every spawn cycle shortens the interval and raises the chance of a
 * large enemy.
 */
using System.Collections;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public GameObject enemyPrefab;
    public GameObject largeEnemyPrefab;
    public float initialSpawnRate = 5f;
    public float spawnRateIncrease = 0.005f;
    public float minSpawnRate = 2f;
    public float currentSpawnRate;
    public float spawnRadius = 10f;
    public int maxEnemies = 200;
    public int enemyCount = 0;

    public float largeEnemySpawnChance = 0.005f;
    public float largeEnemySpawnIncrease = 0.0005f;
    public float maxLargeEnemySpawnChance = 0.5f;

    private bool isDynamicSpawnRateActive = false;

    void Start()
    {
        currentSpawnRate = initialSpawnRate;
        StartCoroutine(SpawnEnemies());
        StartCoroutine(ActivateDynamicSpawnRate());
    }

    IEnumerator SpawnEnemies()
    {
        while (true)
        {
            if (enemyCount < maxEnemies)
            {
                SpawnEnemy();
            }

            // WaitForSeconds runs on scaled time, so pausing with a timeScale of 0 halts spawning.
            yield return new WaitForSeconds(currentSpawnRate);

            if (isDynamicSpawnRateActive && currentSpawnRate > minSpawnRate)
            {
                // At the defaults the interval falls from 5 to 2 seconds over 600 cycles of 0.005
                // each.
                currentSpawnRate -= spawnRateIncrease;
                currentSpawnRate = Mathf.Max(currentSpawnRate, minSpawnRate);
            }
			
			if(isDynamicSpawnRateActive)
			{
				if (largeEnemySpawnChance < maxLargeEnemySpawnChance)
                {
                    // Rising by 0.0005 per cycle from 0.005, the chance reaches its 0.5 cap after
                    // 990 cycles.
                    largeEnemySpawnChance += largeEnemySpawnIncrease;
                    largeEnemySpawnChance = Mathf.Min(largeEnemySpawnChance, maxLargeEnemySpawnChance);
				}
			}
        }
    }

    IEnumerator ActivateDynamicSpawnRate()
    {
        yield return new WaitForSeconds(60f); // Wait for 1 minute
        isDynamicSpawnRateActive = true;
        currentSpawnRate = initialSpawnRate; // Reset spawn rate when dynamic spawning activates
    }

    void SpawnEnemy()
    {
        // Normalizing puts each spawn exactly spawnRadius from the origin, on the circle rather
        // than inside it.
        Vector2 spawnPosition = Random.insideUnitCircle.normalized * spawnRadius;

        // Determine if it's time to spawn a large enemy
        if (Random.value < largeEnemySpawnChance)
        {
            Instantiate(largeEnemyPrefab, spawnPosition, Quaternion.identity);
            Debug.Log("Spawned a large enemy.");
        }
        else
        {
            Instantiate(enemyPrefab, spawnPosition, Quaternion.identity);
            Debug.Log("Spawned a normal enemy.");
        }

        enemyCount++;
    }

    public void EnemyDestroyed()
    {
        enemyCount--;
        enemyCount = Mathf.Max(0, enemyCount);
    }
}
