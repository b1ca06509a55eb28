using UnityEngine;

public class PlayerAnimator : MonoBehaviour
{
    public Animator animator; // Reference to the Animator component
    private Rigidbody2D rb;
    private SpriteRenderer sr;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // Get the player's speed from input
        float moveX = Input.GetAxis("Horizontal");
        float moveY = Input.GetAxis("Vertical");

        // Calculate speed (magnitude of the movement vector)
        float speed = Mathf.Sqrt(moveX * moveX + moveY * moveY);

        // Set the "Speed" parameter in the Animator
        animator.SetFloat("Speed", speed);

        // Handle horizontal flipping
        if (moveX > 0)
        {
            sr.flipX = false; // Face right
        }
        else if (moveX < 0)
        {
            sr.flipX = true; // Face left
        }
    }
}
