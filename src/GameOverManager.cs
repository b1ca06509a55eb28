using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverManager : MonoBehaviour
{
    public GameObject gameOverPanel; // Reference to the "You Died" panel

    private bool isGameOver = false; // Prevent multiple triggers

    public void TriggerGameOver()
    {
        if (isGameOver) return; // Prevent multiple invocations

        isGameOver = true;
        // Pausing via timeScale persists across scene loads, so both exits below reset it to 1
        // before loading.
        Time.timeScale = 0f; // Stop time
        gameOverPanel.SetActive(true); // Show the "You Died" UI
        Debug.Log("Game Over!");
    }

    public void RestartGame()
    {
        Time.timeScale = 1f; // Resume time
        SceneManager.LoadScene(SceneManager.GetActiveScene().name); // Reload the current scene
    }

    public void GoToMainMenu()
    {
        Time.timeScale = 1f; // Resume time
        SceneManager.LoadScene("MainMenu"); // Load the menu scene
    }
}
