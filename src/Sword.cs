using UnityEngine;

public class Sword : MonoBehaviour
{
    public float spinSpeed = 100f; // Speed at which the sword spins
    public int damage = 10;       // Damage dealt to enemies

    void Update()
    {
        // Rotate the sword around its pivot
        transform.Rotate(0, 0, spinSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Damages once per entry into the trigger; an enemy staying inside the blade takes no further
    /// hits.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Check if the collider belongs to an enemy
        if (collision.CompareTag("Enemy"))
        {
            EnemyHealth enemyHealth = collision.GetComponent<EnemyHealth>();
            if (enemyHealth != null)
            {
                enemyHealth.TakeDamage(damage); // Deal damage to the enemy
            }
        }
    }
}
