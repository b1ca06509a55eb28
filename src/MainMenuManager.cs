using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    public void StartGame()
    {
        SceneManager.LoadScene("MainGame"); // Load the main game scene
    }

    public void EndGame()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit(); // Quit the game
    }
}
