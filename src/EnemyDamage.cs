using UnityEngine;

public class EnemyDamage : MonoBehaviour
{
    public int damage = 10; // Amount of damage the enemy deals to the player

    /// <summary>
    /// Hits only when contact begins; staying in contact deals nothing more, even after
    /// invincibility ends.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Check if the colliding object is the player
        if (collision.gameObject.CompareTag("Player"))
        {
            // Get the PlayerHealth component on the player object
            PlayerHealth playerHealth = collision.gameObject.GetComponent<PlayerHealth>();

            if (playerHealth != null && !playerHealth.isInvincible)
            {
                // Apply damage to the player
                playerHealth.TakeDamage(damage);
            }
        }
    }
}
