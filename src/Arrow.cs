using UnityEngine;

/// <summary>
/// Projectile that deals the damage set before launch, then destroys itself on its first enemy hit
/// or after lifetime seconds.
/// </summary>
public class Arrow : MonoBehaviour
{
    public float lifetime = 5f; // Lifetime of the arrow in seconds
    private int damage;
    private PlayerStats playerStats;

    private void Start()
    {
        // Destroy the arrow after the set lifetime
        Destroy(gameObject, lifetime);
    }

    public void SetDamage(int attackValue)
    {
        // Set the damage value for the arrow
        damage = attackValue;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Check if the arrow hits an enemy
        if (collision.CompareTag("Enemy"))
        {
            // Deal damage to the enemy
            EnemyHealth enemyHealth = collision.gameObject.GetComponent<EnemyHealth>();
            // Tagged enemies without EnemyHealth still consume the arrow.
            if (enemyHealth != null)
            {
                enemyHealth.TakeDamage(damage);
            }

            // Destroy the arrow upon collision
            Destroy(gameObject);
        }
    }
}
