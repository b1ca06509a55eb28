using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public int maxHealth = 100;
    public int currentHealth;

    public int xpAmount = 1; // Amount of XP to give the player (change for large enemies)
    public int coinAmount = 1; // Amount of coins to drop
    public GameObject xpPrefab; // Prefab for XP drop
    public GameObject coinPrefab; // Prefab for coin drop

    private EnemyHealthUI healthUI;

    /// <summary>
    /// Health resets to maxHealth on spawn and the bar is sized to match.
    /// </summary>
    void Start()
    {
        currentHealth = maxHealth;
        healthUI = GetComponent<EnemyHealthUI>();
        if (healthUI != null)
        {
            healthUI.InitializeHealth(maxHealth);
        }
    }

    public void TakeDamage(int damage)
    {
        currentHealth -= damage;
        if (healthUI != null)
        {
            healthUI.UpdateHealth(currentHealth);
        }
        if (currentHealth <= 0)
        {
            Die();
        }
    }

    private void Die()
    {
        // Notify the spawner of destruction
        FindObjectOfType<EnemySpawner>().EnemyDestroyed();

        // Drop XP and coins
        PlayerStats playerStats = FindObjectOfType<PlayerStats>(); // Times its drop rates, a fraction giving one more by chance
        // Adding Random.value before flooring rounds randomly: 1 XP at rate 1.3 gives 1 drop 70%
        // of the time and 2 drops 30%.
        DropItems(xpPrefab, Mathf.FloorToInt(xpAmount * playerStats.xpDropRate + Random.value));
        DropItems(coinPrefab, Mathf.FloorToInt(coinAmount * playerStats.coinDropRate + Random.value));

        Destroy(gameObject); // Destroy the enemy
    }

    /// <summary>
    /// Items scatter within half a unit on each axis.
    /// </summary>
    private void DropItems(GameObject prefab, int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            // Calculate a random position within a small radius around the enemy
            Vector3 randomPosition = transform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0);

            // Instantiate the item at the random position
            Instantiate(prefab, randomPosition, Quaternion.identity);
        }
    }
}
