using UnityEngine;

/// <summary>
/// Pickup that drifts toward the player within attractRange and grants its value as coins or XP on
/// contact.
/// </summary>
public class Collectible : MonoBehaviour
{
    public enum CollectibleType
    {
        Coin,
        XP
    }

    public CollectibleType type;
    public float attractRange = 3f; // Range to trigger attraction
    public float moveSpeed = 5f; // Speed at which the collectible moves
    public int value = 1; // Amount of coins or XP given to the player

    private Transform player;

    void Start()
    {
        // An object tagged Player must exist when this starts.
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Update()
    {
        if (player == null) return; // Ensure the player exists

        // Check if the player is within range
        float distanceToPlayer = Vector2.Distance(transform.position, player.position);
        if (distanceToPlayer <= attractRange)
        {
            // Move the collectible towards the player
            transform.position = Vector2.MoveTowards(transform.position, player.position, moveSpeed * Time.deltaTime);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            switch (type)
            {
                case CollectibleType.Coin:
                    AddCoinsToPlayer(value);
                    break;
                case CollectibleType.XP:
                    AddXPToPlayer(value);
                    break;
            }

            // Destroyed even when the player lacks the matching component, so the reward is then
            // lost.
            Destroy(gameObject); // Destroy the collectible on pickup
        }
    }

    private void AddCoinsToPlayer(int amount)
    {
        PlayerCoins playerCoins = player.GetComponent<PlayerCoins>();
        if (playerCoins != null)
        {
            playerCoins.AddCoins(amount);
        }
    }

    private void AddXPToPlayer(int amount)
    {
        PlayerXP playerXP = player.GetComponent<PlayerXP>();
        if (playerXP != null)
        {
            playerXP.AddXP(amount);
        }
    }
}
