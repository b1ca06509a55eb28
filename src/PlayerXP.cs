using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerXP : MonoBehaviour
{
    public int currentXP = 0;
    public int currentLevel = 1;
    public int xpToNextLevel = 100; // XP required for the first level-up
    public float xpGrowthRate = 1.5f; // Multiplier for XP required per level

    public Slider xpSlider; // Optional: Link to UI slider for XP bar
    public TextMeshProUGUI xpText; // Optional: UI text for XP amount
    public TextMeshProUGUI levelText; // Optional: UI text for current level

    void Start()
    {
        UpdateXPUI();
    }

    public void AddXP(int amount)
    {
        currentXP += amount;
        // A large gain can pass several levels; the loop subtracts each threshold in turn.
        while (currentXP >= xpToNextLevel)
        {
            LevelUp();
        }
        UpdateXPUI();
    }

    void LevelUp()
    {
        currentXP -= xpToNextLevel;
        currentLevel++;
        // With rate 1.5 thresholds go 100, 150, 225, 338, rounding each step; the rate must keep
        // them above 0 or AddXP never returns.
        xpToNextLevel = Mathf.RoundToInt(xpToNextLevel * xpGrowthRate); // Increase XP required

        UpdateXPUI();
    }

    void UpdateXPUI()
    {
        if (xpSlider != null)
        {
            xpSlider.maxValue = xpToNextLevel;
            xpSlider.value = currentXP;
        }

        if (xpText != null)
        {
            xpText.text = $"{currentXP}/{xpToNextLevel} XP";
        }

        if (levelText != null)
        {
            levelText.text = $"Level {currentLevel}";
        }
    }
}
