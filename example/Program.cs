// The start: does the host's part. Registers the scenes the scripts load by name, wired as their scene files
// would be, loads MainMenu and plays frames from typed input, one command a line.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// A UI button: what its OnClick list calls
public class Button : MonoBehaviour
{
    public Action onClick;
}

public static class Host
{
    const string Usage = "Commands: hold KEY... (W A S D Mouse0; none lets go), press KEY, mouse X Y, click LABEL, wait FRAMES, show";

    public static void Main()
    {
        // Must come first: LoadScene only records the name, and the next frame builds the scene by
        // looking that name up in SceneManager.builders.
        Register();
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
        Console.WriteLine(Usage);
        string line;
        while (Application.isPlaying && (line = Console.ReadLine()) != null)
        {
            try
            {
                Do(line);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                // Reached when a key name isn't a KeyCode, a number doesn't parse, or a needed
                // word is missing, as in "press" alone; the line is dropped and the loop goes on,
                // while any other exception ends the program.
                Console.WriteLine(Usage);
            }
        }
    }

    public static void Register()
    {
        // Scene names are case-sensitive dictionary keys, and LoadPending calls builders[name]
        // directly, so loading a name not registered here throws.
        SceneManager.builders["MainMenu"] = MainMenu;
        SceneManager.builders["MainGame"] = MainGame;
    }

    // One typed command; a frame is 0.02 s of game time
    public static void Do(string line)
    {
        // Runs of spaces give no empty words; a blank line gives no words at all, so
        // FirstOrDefault is null and falls to the usage text.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "hold":
                // Replaces the whole held set rather than adding to it, so "hold w d" moves
                // diagonally until the next hold, and "hold" alone releases everything; names
                // match case-insensitively and no frame runs here.
                Input.held = words.Skip(1).Select(k => Enum.Parse<KeyCode>(k, true)).ToHashSet();
                break;
            case "press":
                // Down for one frame, then up for one: the first frame sees GetKeyDown, the second
                // sees GetMouseButtonUp for Mouse0; a key already held by hold is released as
                // well.
                KeyCode key = Enum.Parse<KeyCode>(words[1], true);
                Input.held.Add(key);
                Engine.Frame();
                Input.held.Remove(key);
                Engine.Frame();
                break;
            case "mouse":
                // Screen pixels, not world units, and nothing moves until a frame runs; with the
                // 800×600 screen and orthographicSize 5, "mouse 400 300" maps to the camera's own
                // x and y.
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                break;
            case "click":
                // Matches the object name, which AddButton sets to the label and caption changes
                // never touch; a label with a space could never match. Both panels have a "Menu"
                // button, and the activeInHierarchy test picks the one whose panel is showing, or
                // the earliest in the list if both are.
                Button button = SceneManager.objects.Where(g => g.activeInHierarchy && g.name == words[1]).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
                if (button == null)
                {
                    Console.WriteLine($"No button {words[1]} on screen.");
                    break;
                }
                // The handler runs between frames; the frame after it serves anything it queued,
                // such as a LoadScene, so the next command sees the result.
                button.onClick();
                Engine.Frame();
                break;
            case "wait":
                // The count is parsed again on each pass; zero or a negative count runs no frames,
                // and the loop stops early once the game quits.
                for (int i = 0; i < int.Parse(words[1]) && Application.isPlaying; i++)
                {
                    Engine.Frame();
                }
                break;
            case "show":
                foreach (GameObject g in SceneManager.objects.Where(g => g.activeInHierarchy))
                {
                    // Newlines in a label become " | " so each object prints on one line, after
                    // its world position and before any slider value over its maximum.
                    string text = g.GetComponent<TextMeshProUGUI>()?.text.Replace("\n", " | ");
                    Slider slider = g.GetComponent<Slider>();
                    Console.WriteLine($"{g.name} {g.transform.position}" + (text == null ? "" : $" \"{text}\"") + (slider == null ? "" : $" bar {slider.value}/{slider.maxValue}"));
                }
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
    }

    static void MainMenu()
    {
        MainMenuManager menu = new GameObject("MainMenu").AddComponent<MainMenuManager>();
        AddButton(menu.gameObject, "Start", menu.StartGame);
        AddButton(menu.gameObject, "Quit", menu.EndGame);
    }

    static void MainGame()
    {
        // The prefabs are assets: built, then taken out of the scene, and only cloned
        GameObject xp = Pickup("XP", Collectible.CollectibleType.XP);
        GameObject coin = Pickup("Coin", Collectible.CollectibleType.Coin);
        GameObject arrow = new GameObject("Arrow");
        arrow.AddComponent<Arrow>();
        arrow.AddComponent<Rigidbody2D>();
        AddCollider(arrow, 0.2f, true);
        // The two enemy kinds differ only in numbers, and drops sets both xpAmount and coinAmount:
        // 100 health, one XP and one coin, radius 0.5, against 300 health, five of each, radius 1.
        GameObject enemy = Enemy("Enemy", 100, 1, 0.5f, xp, coin);
        GameObject largeEnemy = Enemy("LargeEnemy", 300, 5, 1f, xp, coin);
        // Takes the five objects above, with the enemies' Health Bar children, out of the scene
        // list, so show and click never reach them, while the fields set below still hold them.
        SceneManager.objects.Clear();

        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody2D>();
        AddCollider(player, 0.5f, false);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<PlayerMovement>();
        player.AddComponent<PlayerAnimator>().animator = player.AddComponent<Animator>();
        PlayerStats stats = player.AddComponent<PlayerStats>();
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        PlayerXP playerXP = player.AddComponent<PlayerXP>();
        PlayerCoins coins = player.AddComponent<PlayerCoins>();
        player.AddComponent<PlayerCollect>();
        GameObject bow = Child(player, "Bow");
        bow.AddComponent<BowController>().player = player.transform;
        BowShooting shooting = bow.AddComponent<BowShooting>();
        shooting.arrowPrefab = arrow;
        shooting.bow = bow.transform;
        GameObject sword = Child(player, "Sword");
        sword.AddComponent<Sword>();
        // The sword's circle sits one unit out along its x; Collider2D.center turns that offset by
        // the sword's rotation, so at 90 degrees it lies one unit above the sword.
        AddCollider(sword, 0.6f, true).offset = new Vector2(1f, 0f);

        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        follow.player = player.transform;
        follow.minBounds = new Vector2(-20, -20);
        follow.maxBounds = new Vector2(20, 20);

        EnemySpawner spawner = new GameObject("EnemySpawner").AddComponent<EnemySpawner>();
        spawner.enemyPrefab = enemy;
        spawner.largeEnemyPrefab = largeEnemy;

        GameObject hud = new GameObject("HUD");
        health.healthSlider = Child(hud, "HP Bar").AddComponent<Slider>();
        health.healthText = Child(hud, "HP Text").AddComponent<TextMeshProUGUI>();
        playerXP.xpSlider = Child(hud, "XP Bar").AddComponent<Slider>();
        playerXP.xpText = Child(hud, "XP Text").AddComponent<TextMeshProUGUI>();
        playerXP.levelText = Child(hud, "Level Text").AddComponent<TextMeshProUGUI>();
        coins.coinText = Child(hud, "Coin Text").AddComponent<TextMeshProUGUI>();

        GameOverManager gameOver = new GameObject("GameOverManager").AddComponent<GameOverManager>();
        gameOver.gameOverPanel = Child(hud, "GameOverPanel");
        // Hidden from the start, so its Restart and Menu children are inactive in the hierarchy
        // and click can't find them until the panel is shown.
        gameOver.gameOverPanel.SetActive(false);
        AddButton(gameOver.gameOverPanel, "Restart", gameOver.RestartGame);
        AddButton(gameOver.gameOverPanel, "Menu", gameOver.GoToMainMenu);

        UpgradeMenu upgrades = new GameObject("UpgradeMenu").AddComponent<UpgradeMenu>();
        upgrades.menuPanel = Child(hud, "UpgradePanel");
        upgrades.menuPanel.SetActive(false);
        upgrades.playerCoins = coins;
        upgrades.playerStats = stats;
        upgrades.bowShooting = shooting;
        // AddButton hands back the label's text component so UpgradeMenu can rewrite the caption;
        // the button is still clicked by its first name, "Attack" here.
        upgrades.attackUpgradeButtonText = AddButton(upgrades.menuPanel, "Attack", upgrades.UpgradeAttack);
        upgrades.healthUpgradeButtonText = AddButton(upgrades.menuPanel, "Health", upgrades.UpgradeHealth);
        upgrades.xpUpgradeButtonText = AddButton(upgrades.menuPanel, "XP", upgrades.UpgradeXPDrop);
        upgrades.coinDropUpgradeButtonText = AddButton(upgrades.menuPanel, "Coins", upgrades.UpgradeCoinDrop);
        upgrades.arrowUpgradeButtonText = AddButton(upgrades.menuPanel, "Bow", upgrades.UpgradeBow);
        AddButton(upgrades.menuPanel, "Menu", upgrades.GoToMainMenu);
    }

    static GameObject Enemy(string name, int maxHealth, int drops, float radius, GameObject xp, GameObject coin)
    {
        GameObject enemy = new GameObject(name) { tag = "Enemy" };
        AddCollider(enemy, radius, false);
        enemy.AddComponent<EnemyAI>();
        enemy.AddComponent<EnemyDamage>();
        EnemyHealth health = enemy.AddComponent<EnemyHealth>();
        health.maxHealth = maxHealth;
        health.xpAmount = drops;
        health.coinAmount = drops;
        health.xpPrefab = xp;
        health.coinPrefab = coin;
        enemy.AddComponent<EnemyHealthUI>().healthSlider = Child(enemy, "Health Bar").AddComponent<Slider>();
        return enemy;
    }

    static GameObject Pickup(string tag, Collectible.CollectibleType type)
    {
        // Name and tag are the same string, "XP" or "Coin".
        GameObject item = new GameObject(tag) { tag = tag };
        item.AddComponent<Collectible>().type = type;
        AddCollider(item, 0.25f, true);
        return item;
    }

    static Collider2D AddCollider(GameObject obj, float radius, bool isTrigger)
    {
        Collider2D collider = obj.AddComponent<Collider2D>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return collider;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static TextMeshProUGUI AddButton(GameObject parent, string label, Action onClick)
    {
        GameObject button = Child(parent, label);
        button.AddComponent<Button>().onClick = onClick;
        TextMeshProUGUI text = button.AddComponent<TextMeshProUGUI>();
        text.text = label;
        return text;
    }
}
