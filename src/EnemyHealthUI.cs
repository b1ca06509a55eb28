/*
 * Mirrors an enemy's health on a UI slider: EnemyHealth calls InitializeHealth once at start and
 * UpdateHealth after each hit, and both methods log when no slider is assigned.
 */
using UnityEngine;

public class EnemyHealthUI : MonoBehaviour
{
    public UnityEngine.UI.Slider healthSlider; // Reference to the slider on the enemy's Canvas

    public void InitializeHealth(int maxHealth)
    {
        if (healthSlider != null)
        {
            healthSlider.minValue = 0;
            healthSlider.maxValue = maxHealth;
            healthSlider.value = maxHealth;
			
			Debug.Log($"Health slider initialized. Max Health: {maxHealth}");
        }
        else
        {
            Debug.LogError("Health slider is not assigned!");
        }
    }

    public void UpdateHealth(int currentHealth)
    {
        if (healthSlider != null)
        {
            // The slider clamps its value to the 0..max range, so health below zero shows as an
            // empty bar.
            healthSlider.value = currentHealth;
            Debug.Log($"Health bar updated. Current slider value: {healthSlider.value}");
        }
        else
        {
            Debug.LogWarning("Health slider is not assigned!");
        }
    }
}
