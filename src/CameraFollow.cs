using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform player;    // The player transform
    public Vector3 offset;      // Offset from the player's position
    public float smoothSpeed = 0.125f; // How smooth the camera movement will be
    public Vector2 minBounds;  // Minimum X and Y bounds
    public Vector2 maxBounds;  // Maximum X and Y bounds

    private float z = -5f; // Fixed Z position for 2D

    /// <summary>
    /// The placed depth overrides the -5 default.
    /// </summary>
    void Start()
    {
        // Record the initial Z position
        z = transform.position.z;
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the target includes this frame's movement.
    /// </summary>
    void LateUpdate()
    {
        if (player == null) return;

        // Calculate the desired position based on the player's position and the offset
        Vector3 desiredPosition = new Vector3(player.position.x + offset.x, player.position.y + offset.y, z);

        // Clamp the position within the bounds
        float clampedX = Mathf.Clamp(desiredPosition.x, minBounds.x, maxBounds.x);
        float clampedY = Mathf.Clamp(desiredPosition.y, minBounds.y, maxBounds.y);

        Vector3 clampedPosition = new Vector3(clampedX, clampedY, z);

        // Smoothly move the camera towards the clamped position
        Vector3 smoothedPosition = Vector3.Lerp(transform.position, clampedPosition, smoothSpeed);

        // Update the camera's position while maintaining Z-axis consistency
        transform.position = smoothedPosition;
    }
}
