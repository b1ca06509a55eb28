using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float moveSpeed = 5f; // Player movement speed
    private Rigidbody2D rb;
    private Vector2 movement;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>(); // Get the player's Rigidbody2D component
    }

    void Update()
    {
        // Opposite keys do not cancel: S overrides W and D overrides A because they are checked
        // later.
        movement = Vector2.zero; // Reset movement vector
        
        // Input for movement
        if (Input.GetKey(KeyCode.W))
        {
            movement.y = 1;
        }
        if (Input.GetKey(KeyCode.S))
        {
            movement.y = -1;
        }
        if (Input.GetKey(KeyCode.A))
        {
            movement.x = -1;
        }
        if (Input.GetKey(KeyCode.D))
        {
            movement.x = 1;
        }

        // Normalize the movement vector to prevent faster diagonal movement
        movement = movement.normalized;
    }

    /// <summary>
    /// Velocity is set in step with physics; Update only records input.
    /// </summary>
    void FixedUpdate()
    {
        // Apply the movement to the Rigidbody2D
        rb.velocity = movement * moveSpeed;
    }
}
