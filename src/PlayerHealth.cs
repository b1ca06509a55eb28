/*
 * Tracks the player's health, shows it on an optional slider and text, and drives hit feedback and
 * death. TakeDamage lowers health and flashes the sprite, then starts either a two-second
 * invincibility window or the death sequence; EnemyDamage also checks that window before it hits.
 * Death hands off to GameOverManager, which freezes time, then fades the sprite on unscaled time
 * and hides the player.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro; // Required for TextMeshProUGUI

public class PlayerHealth : MonoBehaviour
{
    public int maxHealth = 100;
    public int currentHealth;
    public bool isInvincible = false;
    private float invincibilityDuration = 2f;

    public Slider healthSlider; // Optional: Link to a health bar UI
    public TextMeshProUGUI healthText; // Optional: Additional UI for health count

    private SpriteRenderer spriteRenderer;
    private Color originalColor;
    public Color damageFlashColor = Color.red;
    public float flashDuration = 0.1f;
    public float fadeDuration = 2f;

    private PlayerStats playerStats; // Reference to PlayerStats
    private GameOverManager gameOverManager; // Reference to GameOverManager

    void Start()
    {
        playerStats = GetComponent<PlayerStats>();
        gameOverManager = FindObjectOfType<GameOverManager>();
        // Starting health comes from PlayerStats, while the slider and text maxima use this
        // component's own maxHealth.
        currentHealth = playerStats.maxHealth;

        if (healthSlider != null)
        {
            healthSlider.maxValue = maxHealth;
            healthSlider.value = currentHealth;
        }

        if (healthText != null)
        {
            healthText.text = $"HP:  {currentHealth}/{maxHealth}";
        }

        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            originalColor = spriteRenderer.color;
        }
    }

    public void TakeDamage(int damage)
    {
        if (isInvincible) return;

        currentHealth -= damage;
        // Example: 100 health and a 10 damage hit give 90; a 150 damage hit stops at 0 instead of
        // going negative.
        currentHealth = Mathf.Clamp(currentHealth, 0, playerStats.maxHealth); // Keep within max limits

        Debug.Log($"Player took {damage} damage. Current health: {currentHealth}");

        if (spriteRenderer != null)
        {
            StartCoroutine(FlashSprite());
        }

        // Update UI
        if (healthSlider != null)
        {
            healthSlider.value = currentHealth;
        }

        if (healthText != null)
        {
            healthText.text = $"HP: {currentHealth}/{maxHealth}";
        }

        if (currentHealth <= 0)
        {
            StartCoroutine(Die());
        }
        else
        {
            StartCoroutine(BecomeInvincible());
        }
    }

    private IEnumerator BecomeInvincible()
    {
        isInvincible = true;
        // WaitForSeconds uses scaled time, so the window does not run down while the game is
        // paused.
        yield return new WaitForSeconds(invincibilityDuration);
        isInvincible = false;
    }

    private IEnumerator FlashSprite()
    {
        spriteRenderer.color = damageFlashColor;
        yield return new WaitForSeconds(flashDuration);
        spriteRenderer.color = originalColor;
    }

    private IEnumerator Die()
    {
        if (gameOverManager != null)
        {
            gameOverManager.TriggerGameOver();
        }

        float elapsedTime = 0f;

        while (elapsedTime < fadeDuration)
        {
            // Scaled deltaTime stays zero once TriggerGameOver sets timeScale to 0, so the fade
            // would never end on it.
            elapsedTime += Time.unscaledDeltaTime; // Time is stopped by the game over
            float t = elapsedTime / fadeDuration;
            if (spriteRenderer != null)
            {
                // t climbs from near 0 to at least 1, and Lerp clamps it, so the colour ends fully
                // white.
                spriteRenderer.color = Color.Lerp(originalColor, Color.white, t);
            }
            yield return null;
        }
        gameObject.SetActive(false);
    }

    public void Heal()
    {
        currentHealth = maxHealth;
        currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth);
    }


    public void UpdateMaxHealth(int amount)
    {
        // PlayerStats.IncreaseHealth raises its own maxHealth by the same amount before calling
        // here, which keeps both maxima in step; the player is then healed to the new maximum.
        maxHealth += amount;
        Heal();
        if (healthSlider != null)
        {
            healthSlider.maxValue = maxHealth;
            healthSlider.value = currentHealth;
        }

        if (healthText != null)
        {
            healthText.text = $"HP: {currentHealth}/{maxHealth}";
        }
    }

}
