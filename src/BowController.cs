using UnityEngine;

public class BowController : MonoBehaviour
{
    public Transform player;

    void Update()
    {
        // Do nothing if the game is paused
        if (Time.timeScale == 0) return;

        // Keep the bow at a fixed size (no scaling, just scale when collecting)
        transform.localScale = new Vector3(0.14f, 0.14f, 1);

        // Get mouse position in world space
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0f;

        // Point the bow towards the mouse
        Vector3 direction = mousePosition - transform.position;
        // Aim angle plus a fixed 45-degree sprite offset; arrows use minus 45 when spawned in
        // BowShooting.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 45f;
        transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }
}
