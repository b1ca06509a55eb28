/*
 * Runs the pause and upgrade shop: Escape toggles a panel and freezes or restores time, and each
 * button method spends coins to improve a stat. Every purchase goes in the same order. It checks
 * the balance, deducts through PlayerCoins.AddCoins with a negative amount and applies the upgrade
 * through PlayerStats or BowShooting. It then grows that upgrade's cost by its multiplier, rounded
 * up, and refreshes the button labels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class UpgradeMenu : MonoBehaviour
{
    public GameObject menuPanel;
    public TextMeshProUGUI coinText;
    public PlayerCoins playerCoins;
    public PlayerStats playerStats;
    public BowShooting bowShooting;

    // Upgrade Costs
    public int attackUpgradeCost = 10;
    public int healthUpgradeCost = 15;
    public int xpUpgradeCost = 20;
    public int coinDropUpgradeCost = 25;
    public int arrowUpgradeCost = 30;

    // Cost Multipliers
    public float hpCostMultiplier = 1.5f;
    public float xpCostMultiplier = 4f;
    public float attackCostMultiplier = 2f;
    public float bowCostMultiplier = 7f;

    // Text Fields
    public TextMeshProUGUI attackUpgradeButtonText;
    public TextMeshProUGUI healthUpgradeButtonText;
    public TextMeshProUGUI xpUpgradeButtonText;
    public TextMeshProUGUI coinDropUpgradeButtonText;
    public TextMeshProUGUI arrowUpgradeButtonText;

    /// <summary>
    /// ToggleMenu flips this, so Escape and any button calling ToggleMenu share one open/closed
    /// state.
    /// </summary>
    private bool isMenuActive = false;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ToggleMenu();
        }
    }

    public void ToggleMenu()
    {
        isMenuActive = !isMenuActive;
        menuPanel.SetActive(isMenuActive);

        if (isMenuActive)
        {
            PauseGame();
            UpdateMenuUI();
        }
        else
        {
            ResumeGame();
        }
    }

    void PauseGame()
    {
        // BowController and BowShooting stop aiming and firing at a timeScale of 0, and coroutines
        // waiting on WaitForSeconds, such as enemy spawning, stall.
        Time.timeScale = 0f;
        Debug.Log("Game paused.");
    }

    void ResumeGame()
    {
        Time.timeScale = 1f;
        Debug.Log("Game resumed.");
    }

    void UpdateMenuUI()
    {
        if (attackUpgradeButtonText != null)
        {
            attackUpgradeButtonText.text = $"Upgrade Attack (Current: {playerStats.attack})\nCost: {attackUpgradeCost} Coins";
        }

        if (healthUpgradeButtonText != null)
        {
            healthUpgradeButtonText.text = $"Upgrade Health (Current: {playerStats.maxHealth})\nCost: {healthUpgradeCost} Coins";
        }

        if (xpUpgradeButtonText != null)
        {
            xpUpgradeButtonText.text = $"Upgrade XP Drop (Current: {playerStats.xpDropRate:F1}x)\nCost: {xpUpgradeCost} Coins";
        }

        if (coinDropUpgradeButtonText != null)
        {
            coinDropUpgradeButtonText.text = $"Upgrade Coin Drop (Current: {playerStats.coinDropRate:F1}x)\nCost: {coinDropUpgradeCost} Coins";
        }

        if (arrowUpgradeButtonText != null && bowShooting != null)
        {
            arrowUpgradeButtonText.text = $"Upgrade Arrows (Current: {bowShooting.arrowCount})\nCost: {arrowUpgradeCost} Coins";
        }
    }

    public void UpgradeAttack()
    {
        // The check is inclusive: with exactly 10 coins the first attack upgrade goes through and
        // leaves 0.
        if (playerCoins.totalCoins >= attackUpgradeCost)
        {
            playerCoins.AddCoins(-attackUpgradeCost);
            playerStats.IncreaseAttack(1); // +1 attack per upgrade
            // At the defaults the attack cost doubles: 10, 20, 40, 80.
            attackUpgradeCost = Mathf.CeilToInt(attackUpgradeCost * attackCostMultiplier); // Increase cost
            UpdateMenuUI();
        }
        else
        {
            Debug.Log("Not enough coins to upgrade attack");
        }
    }

    public void UpgradeHealth()
    {
        if (playerCoins.totalCoins >= healthUpgradeCost)
        {
            playerCoins.AddCoins(-healthUpgradeCost);
            // This goes through PlayerStats.IncreaseHealth into PlayerHealth.UpdateMaxHealth,
            // which also refills health to the new maximum.
            playerStats.IncreaseHealth(10); // +10 max health per upgrade
            // With the 1.5 multiplier rounded up, the cost goes 15, 23, 35, 53.
            healthUpgradeCost = Mathf.CeilToInt(healthUpgradeCost * hpCostMultiplier); // Increase cost
            UpdateMenuUI();
        }
        else
        {
            Debug.Log("Not enough coins to upgrade health");
        }
    }

    public void UpgradeXPDrop()
    {
        if (playerCoins.totalCoins >= xpUpgradeCost)
        {
            playerCoins.AddCoins(-xpUpgradeCost);
            // Each purchase adds 0.1 to the multiplier EnemyHealth applies to XP drops, shown as
            // 1.1x after the first.
            playerStats.IncreaseXPDropRate(0.1f); // +10% XP drop rate
            xpUpgradeCost = Mathf.CeilToInt(xpUpgradeCost * xpCostMultiplier); // Increase cost
            UpdateMenuUI();
        }
        else
        {
            Debug.Log("Not enough coins to upgrade XP Drop Rate");
        }
    }

    public void UpgradeCoinDrop()
    {
        if (playerCoins.totalCoins >= coinDropUpgradeCost)
        {
            playerCoins.AddCoins(-coinDropUpgradeCost);
            playerStats.IncreaseCoinDropRate(0.1f); // +10% Coin drop rate
            // This cost grows by xpCostMultiplier, so at the defaults it goes 25, 100, 400.
            coinDropUpgradeCost = Mathf.CeilToInt(coinDropUpgradeCost * xpCostMultiplier); // Increase cost
            UpdateMenuUI();
        }
        else
        {
            Debug.Log("Not enough coins to upgrade Coin Drop Rate");
        }
    }

    public void UpgradeBow()
    {
        if (playerCoins.totalCoins >= arrowUpgradeCost)
        {
            playerCoins.AddCoins(-arrowUpgradeCost);
            // Adds one arrow per shot and widens the spread by 5 degrees up to 30, so the default
            // 15 becomes 20.
            bowShooting.UpgradeBow(); // Call the bow's upgrade method
            // At a multiplier of 7 the cost goes 30, 210, 1470.
            arrowUpgradeCost = Mathf.CeilToInt(arrowUpgradeCost * bowCostMultiplier); // Increase cost
            UpdateMenuUI();
        }
        else
        {
            Debug.Log("Not enough coins to upgrade arrows");
        }
    }

    public void GoToMainMenu()
    {
        // timeScale is global and survives scene loads, so without this reset the menu scene would
        // load with time still stopped.
        Time.timeScale = 1f; // Resume time
        SceneManager.LoadScene("MainMenu"); // Load the menu scene
    }
}
