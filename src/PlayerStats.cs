using UnityEngine;

/// <summary>
/// Shared numbers read elsewhere: attack by arrows, drop rates by EnemyHealth, maxHealth by
/// PlayerHealth.
/// </summary>
public class PlayerStats : MonoBehaviour
{
    public int attack = 10; // Base attack value
    public int maxHealth = 100; // Maximum health
    public float xpDropRate = 1.0f; // Multiplier for XP drops
    public float coinDropRate = 1.0f; // Multiplier for coin drops

    public BowShooting bowShooting; // Reference to the player's  shooting weapon

    public int currentLevel = 1; // Current player level

    private PlayerHealth playerHealth;

    void Start()
    {
        playerHealth = GetComponent<PlayerHealth>();
		
		if (bowShooting == null)
        {
            bowShooting = GetComponentInChildren<BowShooting>();
        }
    }

    public void IncreaseAttack(int amount)
    {
        attack += amount;
    }

    /// <summary>
    /// Also forwards the amount to PlayerHealth, which raises its own maximum and heals fully.
    /// </summary>
    public void IncreaseHealth(int amount)
    {
        maxHealth += amount;
        playerHealth.UpdateMaxHealth(amount);
    }

    public void IncreaseXPDropRate(float amount)
    {
        xpDropRate += amount;
    }

    public void IncreaseCoinDropRate(float amount)
    {
        coinDropRate += amount;
    }

    public void LevelUp()
    {
        currentLevel++;
    }
}
