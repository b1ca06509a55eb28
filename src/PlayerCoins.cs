using UnityEngine;
using TMPro;

public class PlayerCoins : MonoBehaviour
{
    public int totalCoins = 0; // Total coins the player has
    public TextMeshProUGUI coinText; // Optional UI text to display coins

    void Start()
    {
        UpdateCoinUI();
    }

    /// <summary>
    /// Negative amounts spend coins; the upgrade menu checks the balance before calling.
    /// </summary>
    public void AddCoins(int amount)
    {
        totalCoins += amount;
        Debug.Log($"Total Coins: {totalCoins}");
        UpdateCoinUI();
    }

    public void UpdateCoinUI()
    {
        if (coinText != null)
        {
            coinText.text = $"Coins: {totalCoins}";
        }
    }
}
