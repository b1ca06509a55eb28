// One short test for each thing the game does, through the scenes as example/ builds them, then the rules they rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Drives the game through Host commands and Engine frames, then checks scene objects and component
/// state after each step. The engine, scene list, time and input are static and shared by all
/// tests, so each test begins with Play, which resets time scale and held keys before loading a
/// scene, or PlayAlone, which also stops spawning and queues the enemy found by tag for destruction
/// so that enemies from Spawn are the ones a test checks. Each frame advances game time by 0.02 s
/// at time scale 1, so a wait of 50 frames is one second.
/// </summary>
public class GameTests
{
    // Loads a scene as the start registers it, with time running and nothing held
    static void Play(string scene)
    {
        Host.Register();
        // A test that ended paused or at game over leaves the time scale at 0, which would stop
        // Time.now, physics and FixedUpdate for the next test.
        Time.timeScale = 1f;
        // Keys from an earlier test's hold command would otherwise still count as held.
        Input.held.Clear();
        SceneManager.LoadScene(scene);
        // Frame loads the pending scene before anything else, so this one frame makes the scene
        // current and sends Start to its active scripts.
        Engine.Frame();
    }

    // The game with the spawner stopped and its first enemy gone, for the tests that bring their own
    static void PlayAlone()
    {
        Play("MainGame");
        Find<EnemySpawner>().maxEnemies = 0;
        // With no delay the destroy is due at the current Time.now, so the enemy leaves the scene
        // list at the end of the next frame, not at once.
        Object.Destroy(GameObject.FindGameObjectWithTag("Enemy"));
    }

    static T Find<T>() => Object.FindObjectOfType<T>();

    static int Count(string name) => SceneManager.objects.Count(g => g.name == name);

    /// <summary>
    /// Copies the spawner's enemy prefab with its children, at z 0 and with no rotation.
    /// </summary>
    static GameObject Spawn(float x, float y) => Object.Instantiate(Find<EnemySpawner>().enemyPrefab, new Vector3(x, y, 0), Quaternion.identity);

    // Takes the enemy off the player and puts it back, so that they begin to touch again
    static void Touch(GameObject enemy)
    {
        enemy.transform.position = new Vector3(5, 5, 0);
        // This frame lets physics run once with the pair apart, so it drops out of the touching
        // set kept between steps; without it the return would send no new enter message.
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
        // Application.isPlaying is static, so it is set back for the tests that follow.
        Application.isPlaying = true;
    }

    [Fact]
    public void EnemyTouchHurtsThenPlayerIsInvincibleForAWhile()
    {
        PlayAlone();
        PlayerHealth health = Find<PlayerHealth>();
        GameObject enemy = Spawn(0, 0);
        Host.Do("wait 1");
        // One frame of overlap takes the player from 100 to 90, and the slider and text follow the
        // same value.
        Assert.Equal(90, health.currentHealth);
        Assert.Equal(Color.red, health.GetComponent<SpriteRenderer>().color);
        Assert.Equal(90f, health.healthSlider.value);
        Assert.Equal("HP: 90/100", health.healthText.text);
        Touch(enemy);
        // A second touch straight after the first leaves health at 90.
        Assert.Equal(90, health.currentHealth);
        // 100 frames are 2 s of game time, enough for the next touch to hurt again, 90 to 80.
        Host.Do("wait 100");
        Touch(enemy);
        Assert.Equal(80, health.currentHealth);
    }

    [Fact]
    public void DeadEnemyLeavesTheCountAndDropsByTheRates()
    {
        PlayAlone();
        GameObject enemy = Spawn(5, 5);
        Host.Do("wait 1");
        enemy.GetComponent<EnemyHealth>().TakeDamage(60);
        // 60 taken from 100 leaves 40 on the enemy's own health slider.
        Assert.Equal(40f, enemy.GetComponent<EnemyHealthUI>().healthSlider.value);
        // A drop rate of 3 is expected to leave exactly 3 XP pickups, while the coin rate is left
        // as it is and gives one coin.
        Find<PlayerStats>().xpDropRate = 3f;
        enemy.GetComponent<EnemyHealth>().TakeDamage(40);
        // The wait lets the queued destroy run at the end of a frame, removing the enemy from the
        // scene list.
        Host.Do("wait 1");
        Assert.DoesNotContain(enemy, SceneManager.objects);
        Assert.Equal(0, Find<EnemySpawner>().enemyCount);
        Assert.Equal(3, SceneManager.objects.Count(g => g.CompareTag("XP")));
        Assert.Equal(1, SceneManager.objects.Count(g => g.CompareTag("Coin")));
    }

    [Fact]
    public void PlayerAtZeroHealthFadesOutUnderTheGameOverPanel()
    {
        PlayAlone();
        PlayerHealth health = Find<PlayerHealth>();
        health.TakeDamage(100);
        Assert.True(Find<GameOverManager>().gameOverPanel.activeSelf);
        // After 50 frames (1 s) the player is still active, and after 110 frames (2.2 s) it is
        // not, so its removal is delayed and not immediate.
        Host.Do("wait 50");
        Assert.True(health.gameObject.activeSelf);
        Host.Do("wait 60");
        Assert.False(health.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void WalkingMovesAtMoveSpeedAndNoFasterOnADiagonal()
    {
        PlayAlone();
        Transform player = Find<PlayerMovement>().transform;
        Host.Do("hold D");
        Host.Do("wait 51");
        Assert.Equal(5f, player.position.x, 3);
        player.position = new Vector3(0, 0, 0);
        Host.Do("hold W A");
        // A frame is spent after the new hold and the position is reset afterwards, so exactly the
        // next 50 frames are measured.
        Host.Do("wait 1");
        player.position = new Vector3(0, 0, 0);
        Host.Do("wait 50");
        // A length of 5 with x equal to -y means up-left at the same speed as walking straight,
        // about 3.536 on each axis.
        Assert.Equal(5f, player.position.magnitude, 3);
        Assert.Equal(-player.position.x, player.position.y, 3);
    }

    [Fact]
    public void AnimatorSpeedFollowsTheAxesAndTheSpriteFacesTheWalk()
    {
        PlayAlone();
        Animator animator = Find<PlayerAnimator>().animator;
        SpriteRenderer sprite = animator.GetComponent<SpriteRenderer>();
        Host.Do("hold A W");
        Host.Do("wait 1");
        // With two axes held the speed parameter is the input vector's full length, √2 ≈ 1.414,
        // not capped at 1.
        Assert.Equal(Mathf.Sqrt(2), animator.GetFloat("Speed"), 3);
        Assert.True(sprite.flipX);
        Host.Do("hold D");
        Host.Do("wait 1");
        Assert.False(sprite.flipX);
        Host.Do("hold");
        Host.Do("wait 1");
        Assert.Equal(0f, animator.GetFloat("Speed"));
    }

    [Fact]
    public void CameraEasesAfterThePlayerInsideItsBoundsAndKeepsItsZ()
    {
        PlayAlone();
        CameraFollow follow = Find<CameraFollow>();
        follow.offset = new Vector3(1, 0, 0);
        follow.player.position = new Vector3(3, 2, 0);
        Host.Do("wait 1");
        // The target is the player plus the offset, (4, 2); reaching (0.5, 0.25) in one frame is
        // an eighth of the way on both axes if the camera started at x and y 0.
        Assert.Equal(0.5f, follow.transform.position.x, 3);
        Assert.Equal(0.25f, follow.transform.position.y, 3);
        follow.player.position = new Vector3(100, -100, 0);
        Host.Do("wait 200");
        // The far target (101, -100) is held to ±20 on each axis, while z keeps its -10.
        Assert.Equal(20f, follow.transform.position.x, 3);
        Assert.Equal(-20f, follow.transform.position.y, 3);
        Assert.Equal(-10f, follow.transform.position.z);
    }

    [Fact]
    public void BowTurnsToTheMouseButNotWhilePaused()
    {
        PlayAlone();
        Transform bow = Find<BowController>().transform;
        Host.Do("mouse 400 360");
        Host.Do("wait 1");
        Assert.Equal(135f, bow.rotation.eulerAngles.z, 3);
        Host.Do("press Escape");
        Host.Do("mouse 460 300");
        Host.Do("wait 1");
        // With the pause menu open the new mouse position leaves the bow at its old angle.
        Assert.Equal(135f, bow.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void HoldingTheButtonFiresSpreadArrowsAtFireRateButNotOnReleaseOrWhilePaused()
    {
        PlayAlone();
        BowShooting shooting = Find<BowShooting>();
        Host.Do("mouse 460 300");
        Host.Do("hold Mouse0");
        Host.Do("wait 1");
        Host.Do("hold");
        Host.Do("wait 1");
        Host.Do("hold Mouse0");
        Host.Do("wait 26");
        // Pressing for one frame, releasing and then holding 26 frames gives 3 arrows in all,
        // which the fire rate has to allow.
        Assert.Equal(3, Count("Arrow"));
        Host.Do("hold");
        Host.Do("wait 50");
        // 50 frames after release add no arrows, and none of the 3 has yet reached the end of its
        // lifetime.
        Assert.Equal(3, Count("Arrow"));
        shooting.UpgradeBow();
        shooting.UpgradeBow();
        Host.Do("hold Mouse0");
        Host.Do("wait 1");
        var angles = SceneManager.objects.Where(g => g.name == "Arrow").Skip(3).Select(g => g.GetComponent<Rigidbody2D>().velocity);
        // After two upgrades one press fires 3 arrows, the newest 3 in the scene list, at -25, 0
        // and 25 degrees around the aim.
        Assert.Equal(new[] { -25f, 0f, 25f }, angles.Select(v => System.MathF.Round(Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg)));
        Host.Do("hold");
        Host.Do("press Escape");
        Host.Do("hold Mouse0");
        Host.Do("wait 30");
        // Holding for 30 frames while paused adds none, so the count stays 3 + 3.
        Assert.Equal(6, Count("Arrow"));
    }

    [Fact]
    public void ArrowDealsTheAttackToTheEnemyItTouchesAndElseLivesItsLifetime()
    {
        PlayAlone();
        Find<PlayerStats>().attack = 30;
        EnemyHealth enemy = Spawn(3, 0).GetComponent<EnemyHealth>();
        Host.Do("mouse 460 300");
        Host.Do("hold Mouse0");
        Host.Do("wait 1");
        Host.Do("hold");
        Host.Do("wait 20");
        // The arrow aimed at the enemy 3 units away deals the set attack of 30, from 100 to 70,
        // and is gone after the hit.
        Assert.Equal(70, enemy.currentHealth);
        Assert.Equal(0, Count("Arrow"));
        Host.Do("mouse 340 300");
        Host.Do("hold Mouse0");
        Host.Do("wait 1");
        Host.Do("hold");
        Host.Do("wait 240");
        // An arrow shot away from the enemy is still there after 241 frames (4.82 s) and gone by
        // 261 (5.22 s).
        Assert.Equal(1, Count("Arrow"));
        Host.Do("wait 20");
        Assert.Equal(0, Count("Arrow"));
    }

    [Fact]
    public void SwordTurnsAndHurtsEachEnemyItsBladeTouches()
    {
        PlayAlone();
        Transform sword = Find<Sword>().transform;
        float turned = sword.rotation.eulerAngles.z;
        EnemyHealth above = Spawn(0, 2).GetComponent<EnemyHealth>();
        EnemyHealth below = Spawn(0, -2).GetComponent<EnemyHealth>();
        Host.Do("wait 150");
        // 150 frames are 3 s, so a 300 degree turn means 100 degrees a second.
        Assert.Equal(turned + 300f, sword.rotation.eulerAngles.z, 1);
        // The enemies 2 units above and below each take one hit of 10, 100 to 90.
        Assert.Equal(90, above.currentHealth);
        Assert.Equal(90, below.currentHealth);
    }

    [Fact]
    public void EnemyWalksTowardThePlayerAtItsSpeed()
    {
        PlayAlone();
        GameObject enemy = Spawn(6, 8);
        Host.Do("wait 50");
        // From (6, 8), 10 units from the origin where the player stands, one second brings it to
        // (4.8, 6.4): 2 units along the same line, both coordinates scaled by 0.8.
        Assert.Equal(4.8f, enemy.transform.position.x, 3);
        Assert.Equal(6.4f, enemy.transform.position.y, 3);
    }

    [Fact]
    public void SpawnerRingsEnemiesAtItsRateUpToMaxThenQuickens()
    {
        Play("MainGame");
        EnemySpawner spawner = Find<EnemySpawner>();
        // The first enemy stands 10 units from the player's start at the origin.
        Assert.Equal(10f, GameObject.FindGameObjectWithTag("Enemy").transform.position.magnitude, 3);
        // With the sword off, no enemy is killed and the count only grows.
        Find<Sword>().gameObject.SetActive(false);
        spawner.maxEnemies = 3;
        // 251 frames (5.02 s) are expected to allow one more spawn, and 3010 more (about 60 s) to
        // reach the cap of 3 and go no further.
        Host.Do("wait 251");
        Assert.Equal(2, spawner.enemyCount);
        Host.Do("wait 3010");
        Assert.Equal(3, spawner.enemyCount);
        Assert.Equal(3, SceneManager.objects.Count(g => g.CompareTag("Enemy")));
        Assert.True(spawner.currentSpawnRate < spawner.initialSpawnRate);
        Assert.True(spawner.largeEnemySpawnChance > 0.005f);
    }

    [Fact]
    public void PickupsInRangeDriftToThePlayerAndAreCollected()
    {
        PlayAlone();
        EnemyHealth drops = Find<EnemySpawner>().enemyPrefab.GetComponent<EnemyHealth>();
        GameObject coin = Object.Instantiate(drops.coinPrefab, new Vector3(2.5f, 0, 0), Quaternion.identity);
        GameObject xp = Object.Instantiate(drops.xpPrefab, new Vector3(0, -3.5f, 0), Quaternion.identity);
        Host.Do("wait 1");
        // The coin 2.5 units away moves 0.1 in one 0.02 s frame, 5 units a second toward the
        // player, while the XP 3.5 units away stays put, out of range.
        Assert.Equal(2.4f, coin.transform.position.x, 3);
        Assert.Equal(-3.5f, xp.transform.position.y);
        Host.Do("wait 20");
        Assert.DoesNotContain(coin, SceneManager.objects);
        Assert.Equal(1, Find<PlayerCoins>().totalCoins);
        Assert.Equal(1, Find<PlayerCollect>().coins);
        // One unit away the XP is in range and is collected within 10 frames.
        xp.transform.position = new Vector3(0, -1, 0);
        Host.Do("wait 10");
        Assert.Equal(1, Find<PlayerXP>().currentXP);
        Assert.Equal(1, Find<PlayerCollect>().xp);
    }

    [Fact]
    public void CoinTextFollowsEveryChange()
    {
        PlayAlone();
        PlayerCoins coins = Find<PlayerCoins>();
        Assert.Equal("Coins: 0", coins.coinText.text);
        coins.AddCoins(12);
        Assert.Equal("Coins: 12", coins.coinText.text);
        Host.Do("press Escape");
        Host.Do("click Attack");
        // Attack bought while paused costs 10 of the 12 coins, and the text shows the 2 left.
        Assert.Equal("Coins: 2", coins.coinText.text);
    }

    [Fact]
    public void BigXPGainRaisesSeveralLevelsAndCarriesTheRest()
    {
        PlayAlone();
        PlayerXP xp = Find<PlayerXP>();
        xp.AddXP(300);
        Assert.Equal(3, xp.currentLevel);
        // The numbers fit thresholds of 100 then 150, each 1.5 times the last: 250 spent for two
        // levels, 50 carried, the next bar at 225.
        Assert.Equal(50, xp.currentXP);
        Assert.Equal(225f, xp.xpSlider.maxValue);
        Assert.Equal(50f, xp.xpSlider.value);
        Assert.Equal("50/225 XP", xp.xpText.text);
        Assert.Equal("Level 3", xp.levelText.text);
    }

    [Fact]
    public void GameOverStopsTimeOnceAndItsButtonsRestartOrLeave()
    {
        PlayAlone();
        GameOverManager gameOver = Find<GameOverManager>();
        gameOver.TriggerGameOver();
        Assert.Equal(0f, Time.timeScale);
        gameOver.gameOverPanel.SetActive(false);
        gameOver.TriggerGameOver();
        // With the panel hidden a second call leaves it hidden, so the game over runs only once
        // per scene.
        Assert.False(gameOver.gameOverPanel.activeSelf);
        gameOver.gameOverPanel.SetActive(true);
        Host.Do("click Restart");
        Assert.Equal(1f, Time.timeScale);
        // Restart resets time to 1 and loads a new scene with its own GameOverManager.
        Assert.NotSame(gameOver, Find<GameOverManager>());
        Find<GameOverManager>().TriggerGameOver();
        Host.Do("click Menu");
        // Menu leaves game over for MainMenu and also resets time.
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void UpgradeMenuPausesAndSellsEachUpgradeOnlyForEnoughCoins()
    {
        PlayAlone();
        UpgradeMenu menu = Find<UpgradeMenu>();
        PlayerStats stats = Find<PlayerStats>();
        Host.Do("press Escape");
        Assert.True(menu.menuPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Upgrade Attack (Current: 10)\nCost: 10 Coins", menu.attackUpgradeButtonText.text);
        menu.playerCoins.AddCoins(5);
        Host.Do("click Attack");
        // 5 coins are short of the cost of 10, so the click changes neither attack nor coins.
        Assert.Equal(10, stats.attack);
        Assert.Equal(5, menu.playerCoins.totalCoins);
        menu.playerCoins.AddCoins(100000);
        Find<PlayerHealth>().TakeDamage(30);
        foreach (string button in new[] { "Attack", "Health", "XP", "Coins", "Bow", "Bow", "Bow", "Bow" })
        {
            Host.Do("click " + button);
        }
        // Each upgrade costs as expected: attack 10, health 15, XP 20, coins 25, then bow 30, 210,
        // 1470 and 10290, each 7 times the last, which makes the next bow cost shown below 72030.
        Assert.Equal(100005 - 10 - 15 - 20 - 25 - 30 - 210 - 1470 - 10290, menu.playerCoins.totalCoins);
        Assert.Equal("Upgrade Attack (Current: 11)\nCost: 20 Coins", menu.attackUpgradeButtonText.text);
        Assert.Equal(110, Find<PlayerHealth>().currentHealth);
        Assert.Equal(1.1f, stats.xpDropRate, 4);
        Assert.Equal(1.1f, stats.coinDropRate, 4);
        // Four bow upgrades give 5 arrows spread over 30 degrees.
        Assert.Equal(5, menu.bowShooting.arrowCount);
        Assert.Equal(30f, menu.bowShooting.spreadAngle);
        Assert.Equal("Upgrade Arrows (Current: 5)\nCost: 72030 Coins", menu.arrowUpgradeButtonText.text);
        // Escape toggles the menu: this press closes it and sets time back to 1, and the next
        // reopens it so that Menu can be clicked.
        Host.Do("press Escape");
        Assert.False(menu.menuPanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Host.Do("press Escape");
        Host.Do("click Menu");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
