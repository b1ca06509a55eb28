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

    static T Find<T>() => Object.FindObjectOfType<T>();

    static GameObject Spawn(float x, float y) => Object.Instantiate(Find<EnemySpawner>().enemyPrefab, new Vector3(x, y, 0), Quaternion.identity);

    // Takes the enemy off the player and puts it back, so that they begin to touch again
    static void Touch(GameObject enemy)
    {
        enemy.transform.position = new Vector3(5, 5, 0);
        Host.Do("wait 1");
        enemy.transform.position = Find<PlayerHealth>().transform.position;
        Host.Do("wait 1");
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

    [Fact]
    public void EnemyTouchHurtsThenPlayerIsInvincibleForAWhile()
    {
        Play("MainGame");
        PlayerHealth health = Find<PlayerHealth>();
        GameObject enemy = Spawn(0, 0);
        Host.Do("wait 1");
        Assert.Equal(90, health.currentHealth);
        Assert.Equal(Color.red, health.GetComponent<SpriteRenderer>().color);
        Assert.Equal(90f, health.healthSlider.value);
        Assert.Equal("HP: 90/100", health.healthText.text);
        Touch(enemy);
        Assert.Equal(90, health.currentHealth);
        Host.Do("wait 100");
        Touch(enemy);
        Assert.Equal(80, health.currentHealth);
    }

    [Fact]
    public void DeadEnemyLeavesTheCountAndDropsByTheRates()
    {
        Play("MainGame");
        Host.Do("wait 1");
        GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
        enemy.GetComponent<EnemyHealth>().TakeDamage(60);
        Assert.Equal(40f, enemy.GetComponent<EnemyHealthUI>().healthSlider.value);
        Find<PlayerStats>().xpDropRate = 3f;
        enemy.GetComponent<EnemyHealth>().TakeDamage(40);
        Host.Do("wait 1");
        Assert.DoesNotContain(enemy, SceneManager.objects);
        Assert.Equal(0, Find<EnemySpawner>().enemyCount);
        Assert.Equal(3, SceneManager.objects.Count(g => g.CompareTag("XP")));
        Assert.Equal(1, SceneManager.objects.Count(g => g.CompareTag("Coin")));
    }

    [Fact]
    public void PlayerAtZeroHealthFadesOutUnderTheGameOverPanel()
    {
        Play("MainGame");
        PlayerHealth health = Find<PlayerHealth>();
        health.TakeDamage(100);
        Assert.True(Find<GameOverManager>().gameOverPanel.activeSelf);
        Host.Do("wait 50");
        Assert.True(health.gameObject.activeSelf);
        Host.Do("wait 60");
        Assert.False(health.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }
}
