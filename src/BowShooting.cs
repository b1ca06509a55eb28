using System.Collections;
using UnityEngine;

/// <summary>
/// Fires arrowCount arrows fanned around the mouse direction every fireRate seconds while the left
/// button is held.
/// </summary>
public class BowShooting : MonoBehaviour
{
    public GameObject arrowPrefab; // Assign the arrow prefab here
    public Transform bow; // Position of the bow used for shooting
    public float arrowSpeed = 10f;
    public float fireRate = 0.5f; // Time between shots
    public int arrowCount = 1; // Number of arrows fired per shot
    public float spreadAngle = 15f; // Spread angle for multiple arrows

    private bool isShooting = false;
    private IEnumerator shooting; // The running shooting loop, so that release stops it
    private PlayerStats playerStats;

    void Start()
    {
        // Find PlayerStats from the parent hierarchy
        playerStats = GetComponentInParent<PlayerStats>();
    }

    void Update()
    {
        // Prevent shooting if the game is paused
        if (Time.timeScale == 0) return;

        // Start shooting on click
        if (Input.GetMouseButton(0) && !isShooting)
        {
            // The coroutine is kept so release can stop it; it sets isShooting before its first
            // yield, which runs inside StartCoroutine, so the next frame cannot start a second
            // loop.
            StartCoroutine(shooting = ShootContinuously());
        }

        // Stop shooting on mouse release
        if (Input.GetMouseButtonUp(0) && isShooting)
        {
            StopCoroutine(shooting);
            isShooting = false;
        }
    }

    IEnumerator ShootContinuously()
    {
        isShooting = true;

        // The loop also ends by itself once the button is no longer held, clearing isShooting.
        while (Input.GetMouseButton(0))
        {
            ShootArrow();
            yield return new WaitForSeconds(fireRate);
        }

        isShooting = false;
    }

    void ShootArrow()
    {
        // Get mouse position in world space
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0f; // Ensure the z position is aligned with the 2D plane

        // Calculate the direction from the bow's pivot to the mouse
        Vector3 direction = (mousePosition - bow.position).normalized;

        // Calculate the angle towards the mouse
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        // Spawn multiple arrows
        for (int i = 0; i < arrowCount; i++)
        {
            // Centres the fan on the aim: 3 arrows at 15 degrees get offsets -15, 0 and +15; a
            // single arrow gets 0.
            float offsetAngle = spreadAngle * (i - (arrowCount - 1) / 2f); // Spread angle
            float finalAngle = angle + offsetAngle;

            GameObject arrow = Instantiate(arrowPrefab, bow.position, Quaternion.Euler(0f, 0f, finalAngle - 45f));

            // Set the arrow's damage before it is used
            Arrow arrowScript = arrow.GetComponent<Arrow>();
            if (arrowScript != null)
            {
                // Needs a PlayerStats in a parent object.
                arrowScript.SetDamage(playerStats.attack); // Pass the player's attack value
            }

            // Launch the arrow
            Rigidbody2D arrowRb = arrow.GetComponent<Rigidbody2D>();
            arrowRb.velocity = new Vector2(Mathf.Cos(finalAngle * Mathf.Deg2Rad), Mathf.Sin(finalAngle * Mathf.Deg2Rad)) * arrowSpeed;
        }
    }

    public void UpgradeBow()
    {
        // Increase arrow count and spread
        arrowCount++;
        // From the default 15, three upgrades reach the 30 cap, while arrow count keeps growing.
        spreadAngle = Mathf.Min(spreadAngle + 5f, 30f); // Cap the spread at 30 degrees
    }
}
