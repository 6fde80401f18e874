/*
 * Builds the game scene's objects in code and wires their fields through Host by name before each
 * script wakes. It keeps the parts that the host loop and the tests read. The bullet,
 * shieldless-enemy and cart templates sit under the inactive Prefabs holder, so only copies made
 * outside it wake and run. The ship gets the player bullet template and its PlayerHp, the
 * LevelManager gets every cart, and Screen reports the state as one line.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays Unity's part for the game scene: makes k-deer_scene's objects in code, as the scene would
/// hold them, with placeholder art, and wires their serialized fields. Enemy and bullet templates
/// wait under an inactive holder, as prefabs do.
/// </summary>
public class GameScene
{
    public readonly GameObject ship, templates;
    public readonly GameObject[] hearts = new GameObject[3];
    public readonly TextMeshProUGUI levelText, stageText;
    public readonly SUPERPlayerController player;
    public readonly LevelManager levels;
    public readonly AudioManager audio;

    public GameScene()
    {
        // This comes first because a scene load here marks every object that exists at that moment
        // for removal at the end of the next frame step. Only the menu is lost, and everything
        // built below survives.
        Make("Menu", null, 0, 0).AddComponent<StartScreen>().StartGame();

        var sounds = Make("AudioManager", null, 0, 0);
        // Each pair names an AudioManager field; a name with no such field makes Host.Set throw a
        // NullReferenceException, because GetField returns null.
        audio = Host.Add<AudioManager>(sounds, ("shieldbreak", new AudioClip()), ("bulletHit", new AudioClip()),
            ("AudioSource", sounds.AddComponent<AudioSource>()), ("AudioSource2", sounds.AddComponent<AudioSource>()));
        levelText = Make("LevelText", null, 0, 0).AddComponent<TextMeshProUGUI>();
        stageText = Make("StageText", null, 0, 0).AddComponent<TextMeshProUGUI>();
        for (int i = 0; i < hearts.Length; i++) hearts[i] = Make("Heart" + i, null, i, 5);

        templates = Make("Prefabs", null, 0, 0);
        // The holder is switched off while still empty, so components added beneath it attach
        // without waking, and Alive and FindObjectsOfType skip the templates.
        templates.SetActive(false);
        var playerBullet = Bullet("PlayerBullet", 50);
        var enemyBullet = Bullet("EnemyBullet", 10);
        var shieldless = Make("Shieldless", templates.transform, 0, 0, "Enemy");
        Host.Add<Collider2D>(shieldless, ("radius", 0.7f), ("isTrigger", true));
        Host.Add<Enemy>(shieldless, ("hp", 5f));

        ship = Make("Ship", null, 0, -4, "Player");
        Host.Add<Collider2D>(ship, ("isTrigger", true));
        ship.AddComponent<Animator>();
        var playerHp = Host.Add<PlayerHp>(ship, ("hearts", hearts));
        // The guns are made as children at world (-1, -4) and (1, -4), one unit either side of the
        // ship, and move with it.
        player = Host.Add<SUPERPlayerController>(ship, ("bulletPrefab", playerBullet), ("cooldown", 0.25f),
            ("moveSpeed", 1f), ("colliderActivationRange", 3f), ("playerHp", playerHp),
            ("gun", Make("Gun", ship.transform, -1, -4)), ("gun1", Make("Gun1", ship.transform, 1, -4)));

        levels = Host.Add<LevelManager>(Make("LevelManager", null, 0, 0), ("levelText", levelText), ("stageText", stageText));
        // The name picks each cart's place and its enemy's setup. L1 gives x -3, R1 gives x 3 and
        // any other name x 0. A Boss suffix gives hp 30 instead of 8, and a rad or spi prefix
        // gives a radial or spiral pool. For spiMiniR1: x 3, hp 8, Spiral.
        foreach (var name in new[] { "defaultmini1", "defaultminiL1", "defaultminiR1", "defaultBoss", "radMini", "radMiniL1",
            "radMiniR1", "radBoss", "spiMini", "spiMiniL1", "spiMiniR1", "spiBoss" })
        {
            // A cart holds the shielded enemy, whose shieldless form appears in the cart when the shield breaks.
            var cart = Make(name, templates.transform, name.Contains("L1") ? -3 : name.Contains("R1") ? 3 : 0, 3);
            var enemy = Make(name + "Shielded", cart.transform, cart.transform.position.x, 3, "Enemy");
            // Half a turn about z points the enemy's up down the screen, to (0, -1, 0), toward the
            // ship.
            enemy.transform.rotation = Quaternion.Euler(0, 0, 180);
            Host.Add<Collider2D>(enemy, ("radius", 0.7f), ("isTrigger", true));
            Host.Add<Enemy>(enemy, ("dies", false), ("hp", name.EndsWith("Boss") ? 30f : 8f));
            Host.Add<ShieldBreak>(enemy, ("shieldlessBoss", shieldless));
            Host.Add<BulletPool>(enemy, ("bulletPrefab", enemyBullet), ("cooldown", 2f), ("type",
                name.StartsWith("rad") ? BulletPool.BulletType.Radial : name.StartsWith("spi") ? BulletPool.BulletType.Spiral : BulletPool.BulletType.Default));
            // The cart's name is also the LevelManager field it fills, so each of the twelve names
            // must exist there.
            Host.Set(levels, (name, cart));
        }
    }

    /// <summary>
    /// The parent is set before the position, so x and y are world coordinates even under a parent;
    /// the tag defaults to Untagged.
    /// </summary>
    public static GameObject Make(string name, Transform parent, float x, float y, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent;
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    GameObject Bullet(string tag, float moveSpeed)
    {
        var bullet = Make(tag, templates.transform, 0, 0, tag);
        Host.Add<Collider2D>(bullet, ("radius", 0.2f), ("isTrigger", true));
        Host.Add<Bullet_Move>(bullet, ("moveSpeed", moveSpeed));
        return bullet;
    }

    public int HeartsShown => hearts.Count(h => h.activeSelf);

    public static int Alive(string tag) => Host.objects.Count(o => o.activeInHierarchy && o.CompareTag(tag));

    /// <summary>What the screen shows.</summary>
    public string Screen()
    {
        var p = ship.transform.position;
        return $"{levelText.text} | {stageText.text} | hearts {HeartsShown} | ship ({p.x:0.00}, {p.y:0.00}) | " +
            $"enemies {Alive("Enemy")} | enemy bullets {Alive("EnemyBullet")} | scene {SceneManager.GetActiveScene().name}";
    }
}
