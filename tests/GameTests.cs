// One short test a job of ../shared/JOBS.md, through the scenes as example/ builds them, then the rules they rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    // Loads a scene as the start registers it, with time running and nothing held
    static void Play(string scene)
    {
        Host.Register();
        Time.timeScale = 1f;
        Input.held.Clear();
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    [Fact]
    public void MainMenuStartsTheGameAndQuits()
    {
        Play("MainMenu");
        Host.Do("click Start");
        Assert.Equal("MainGame", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
        Play("MainMenu");
        Host.Do("click Quit");
        Assert.False(Application.isPlaying);
        Application.isPlaying = true;
    }
}
