/*
 * Drives the game's scripts through the engine classes in UnityEngine, one behaviour per test.
 * Each test builds either the whole GameScene or a few hand-made objects, sets fields by name with
 * Host.Add and holds input with SetAxis and SetKey. It then advances fixed 0.02 s frames with
 * Host.Run and checks positions, counts, texts and scene names. The helpers make bare trigger
 * circles, inactive enemy bullet templates and spawners, and read back bullet angles and the names
 * of newly spawned carts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine's state is static, so the tests run one at a time and each starts from an empty scene.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every one.
    /// </summary>
    public GameTests() => Host.Reset();

    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Compares each axis within 0.01, which absorbs the float error of the quaternion turns.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 0.01f);
        Assert.Equal(expected.y, actual.y, 0.01f);
        Assert.Equal(expected.z, actual.z, 0.01f);
    }

    /// <summary>
    /// A scriptless trigger circle of radius 0.2 with the given tag. On contact, the other object's
    /// scripts get OnTriggerEnter2D, so this circle plays a bullet or an enemy toward them.
    /// </summary>
    static GameObject Shot(string tag, Vector3 at)
    {
        var shot = GameScene.Make(tag, null, at.x, at.y, tag);
        Host.Add<Collider2D>(shot, ("radius", 0.2f), ("isTrigger", true));
        return shot;
    }

    // The game scene with the ship moved aside, so that its own fire misses the enemies.
    static GameScene SceneWithShipAside()
    {
        var scene = new GameScene();
        // The guns are children of the ship, so they move with it to x 9 and 11.
        scene.ship.transform.position = new Vector3(10, -4, 0);
        return scene;
    }

    /// <summary>
    /// The holder is off, so the Bullet_Move stays asleep as a template. moveSpeed 10 is set first,
    /// so a moveSpeed passed in fields is set afterwards and wins.
    /// </summary>
    static GameObject EnemyBullet(params (string, object)[] fields)
    {
        var holder = GameScene.Make("Prefabs", null, 0, 0);
        holder.SetActive(false);
        var bullet = Shot("EnemyBullet", new Vector3(0, 0, 0));
        bullet.transform.parent = holder.transform;
        Host.Add<Bullet_Move>(bullet, fields.Prepend(("moveSpeed", 10f)).ToArray());
        return bullet;
    }

    static BulletPool Spawner(GameObject bullet, float x, float y, params (string, object)[] fields) =>
        Host.Add<BulletPool>(GameScene.Make("Spawner", null, x, y), fields.Append(("bulletPrefab", bullet)).ToArray());

    /// <summary>
    /// Reads each active enemy bullet's up as degrees about z. Up (0, -1) gives 180; up (1, 0)
    /// gives atan2(-1, 0) = -90, which adding 360 and taking % 360 turns into 270.
    /// </summary>
    static int[] BulletAngles() => Host.objects.Where(o => o.activeInHierarchy && o.CompareTag("EnemyBullet"))
        .Select(o => ((int)System.MathF.Round(System.MathF.Atan2(-o.transform.up.x, o.transform.up.y) * 180 / System.MathF.PI) + 360) % 360)
        .OrderBy(a => a).ToArray();

    /// <summary>
    /// Snapshots the objects first, then names the new root objects left Untagged, which are the
    /// carts, since their enemies are tagged and sit inside. The result is empty when nothing new
    /// appears, and Except compares by reference.
    /// </summary>
    static string Spawned(System.Action act)
    {
        var before = Host.objects.ToList();
        act();
        return string.Join(" ", Host.objects.Except(before).Where(o => o.transform.parent == null && o.CompareTag("Untagged")).Select(o => o.name));
    }

    [Fact]
    public void MenusLoadTheirScenesAndQuit()
    {
        var menu = new GameObject("Menu").AddComponent<StartScreen>();
        menu.StartGame();
        Assert.Equal("k-deer_scene", Scene);
        menu.BackToStart();
        Assert.Equal("Start", Scene);
        menu.Credits();
        Assert.Equal("Credits", Scene);
        menu.QuitGame();
        Assert.True(Host.quit);
    }

    [Fact]
    public void AngleCodeShowsOneLetterAtATimeAndItsLastLetterLoadsAngledScene()
    {
        var letters = "ANGLE".Select(c => new GameObject(c.ToString())).ToArray();
        var angle = Host.Add<AngleMode>(new GameObject("Angle"), letters.Select(l => (l.name, (object)l)).ToArray());
        System.Action[] presses = { angle.aPressed, angle.nPressed, angle.gPressed, angle.lPressed };
        for (int i = 0; i <= presses.Length; i++)
        {
            Assert.Equal(new[] { letters[i] }, letters.Where(l => l.activeSelf));
            if (i < presses.Length) presses[i]();
        }
        angle.ePressed();
        Assert.Equal("AngledScene", Scene);
    }

    [Fact]
    public void ShipMovesFiresPooledVolleysAndSwitchesOnCollidersInRange()
    {
        var scene = new GameScene();
        // colliderActivationRange is 3. Near lies 2 from the ship at (0, -4) and far lies 9, so
        // only near is expected to be switched back on after one frame.
        var near = Shot("Near", new Vector3(0, -2, 0)).GetComponent<Collider2D>();
        var far = Shot("Far", new Vector3(0, 5, 0)).GetComponent<Collider2D>();
        near.enabled = far.enabled = false;
        // This query is deferred, so each use reads Host.objects again and the counts below
        // include bullets fired since; parent == null skips the template.
        var bullets = Host.objects.Where(o => o.CompareTag("PlayerBullet") && o.transform.parent == null);

        Host.Run(0.02f);
        Assert.Equal(new[] { -1f, 0, 1 }, bullets.Where(b => b.activeSelf).Select(b => b.transform.position.x).OrderBy(x => x));
        Assert.True(near.enabled);
        Assert.False(far.enabled);

        Host.SetAxis("Horizontal", 1);
        Host.SetAxis("Vertical", 0.5f);
        Host.Run(1);
        // Held axes (1, 0.5) at move speed 1 for 1 s, starting from (0, -4), give (1, -3.5).
        Near(new Vector3(1, -3.5f, 0), scene.ship.transform.position);
        Assert.Equal(1, scene.ship.GetComponent<Animator>().GetFloat("Horizontal"));

        // 17 volleys of 3 in 4 s, but a bullet is off after 2 s and is fired again.
        Host.Run(3);
        Assert.InRange(bullets.Count(), 24, 27);
    }

    [Fact]
    public void EnemyBulletsCostHeartsUntilGameOverAndTouchingAnEnemyEndsTheGame()
    {
        var scene = new GameScene();
        for (int hearts = 2; hearts >= 0; hearts--)
        {
            // Each shot is a new collider on the ship, so their pair starts to overlap and sends
            // one enter. Hearts go 2, 1, 0, and the last loss loads GameOver.
            Assert.Equal("k-deer_scene", Scene);
            Shot("EnemyBullet", scene.ship.transform.position);
            Host.Run(0.02f);
            Assert.Equal(hearts, scene.HeartsShown);
        }
        Assert.Equal("GameOver", Scene);

        // Starts clean for the second case, where an Enemy-tagged circle on the ship ends the game
        // within one frame.
        Host.Reset();
        scene = new GameScene();
        Shot("Enemy", scene.ship.transform.position);
        Host.Run(0.02f);
        Assert.Equal("GameOver", Scene);
    }

    [Theory]
    [InlineData(BulletPool.BulletType.Default, new[] { 180, 180 })]
    [InlineData(BulletPool.BulletType.Radial, new[] { 0, 0, 90, 90, 180, 180, 270, 270 })]
    [InlineData(BulletPool.BulletType.Spiral, new[] { 0, 30, 90, 120, 180, 210, 270, 300 })]
    public void SpawnersFireTheirPatternOnceEachCooldown(BulletPool.BulletType type, int[] angles)
    {
        // 1.02 s is 51 frames, time for two volleys a 1 s cooldown apart. So Default and Radial
        // list each angle twice, and Spiral lists a second set turned by the rotationSpeed of 30.
        var spawner = Spawner(EnemyBullet(), 0, 0, ("type", type), ("cooldown", 1f), ("bulletCount", 4), ("rotationSpeed", 30f));
        spawner.transform.rotation = Quaternion.Euler(0, 0, 180);
        Host.Run(1.02f);
        Assert.Equal(angles, BulletAngles());
    }

    [Fact]
    public void SpawnerTurnsWhenToldAndItsPoolGrowsByOneWhenAllBulletsAreInUse()
    {
        var spawner = Spawner(EnemyBullet(), 0, 0, ("initialSize", 1), ("cooldown", 0.5f), ("shouldRotate", true), ("degrees", 90f));
        Host.Run(1);
        // Up (-1, 0) is the starting up (0, 1) turned 90 degrees counterclockwise; two root
        // bullets mean that a pool of initialSize 1 grew by one.
        Near(new Vector3(-1, 0, 0), spawner.transform.up);
        Assert.Equal(2, Host.objects.Count(o => o.CompareTag("EnemyBullet") && o.transform.parent == null));
    }

    [Fact]
    public void EnemyBulletsMoveAlongTheirUpAndSwitchOffAfterLifeTimeOrOnBordersWhenAllowed()
    {
        var bullet = EnemyBullet(("moveSpeed", 50f));
        // Leaving the inactive holder keeps the bullet at world (0, 0), and after the 90 degree
        // turn its up is (-1, 0).
        bullet.transform.parent = null;
        bullet.transform.rotation = Quaternion.Euler(0, 0, 90);
        Host.Run(0.1f);
        Near(new Vector3(-2.5f, 0, 0), bullet.transform.position);
        // Still active at 1.9 s and off by 2.1 s, so the lifetime falls between the two.
        Host.Run(1.8f);
        Assert.True(bullet.activeSelf);
        Host.Run(0.2f);
        Assert.False(bullet.activeSelf);

        Shot("Borders", new Vector3(5, 5, 0));
        var stopped = Shot("EnemyBullet", new Vector3(5, 5, 0));
        var passing = Shot("EnemyBullet", new Vector3(5, 5, 0));
        // Both bullets sit on the Borders circle; only the one with canCollide set is expected to
        // switch off.
        Host.Add<Bullet_Move>(stopped, ("canCollide", true));
        Host.Add<Bullet_Move>(passing);
        Host.Run(0.02f);
        Assert.False(stopped.activeSelf);
        Assert.True(passing.activeSelf);
    }

    [Fact]
    public void AimedBulletsFlyAtTheShipAndHitIt()
    {
        var scene = new GameScene();
        // From the spawner at (3, 0), the ship at (0, -4) lies along (-3, -4), which has length 5,
        // so the aimed up is (-0.6, -0.8). The expected position is 2.4 along that line.
        var bullet = EnemyBullet(("type", Bullet_Move.Type.rotateTowardsPlayer), ("Player", scene.ship));
        Spawner(bullet, 3, 0, ("cooldown", 10f));
        Host.Run(0.5f);
        var flying = Host.objects.Single(o => o.activeInHierarchy && o.CompareTag("EnemyBullet")).transform;
        Near(new Vector3(-0.6f, -0.8f, 0), flying.up);
        Near(new Vector3(1.56f, -1.92f, 0), flying.position);
        Host.Run(0.6f);
        Assert.Equal(2, scene.HeartsShown);
    }

    [Fact]
    public void PlayerBulletsWearEnemiesDownAndAShieldBreaksIntoItsShieldlessForm()
    {
        var scene = SceneWithShipAside();
        Host.Run(6.8f);
        // FindObjectOfType returns the first active Enemy; the shieldless template under the
        // inactive holder is skipped.
        var enemy = Object.FindObjectOfType<Enemy>();
        var cart = enemy.transform.parent;
        var bullet = Shot("PlayerBullet", enemy.transform.position);
        Host.Run(0.02f);
        Assert.False(bullet.activeSelf);
        Assert.Equal(7, enemy.hp);
        Assert.Same(scene.audio.bulletHit, scene.audio.AudioSource2.clip);
        Assert.True(scene.audio.AudioSource2.isPlaying);

        enemy.hp = 1;
        // At hp 1 the next hit breaks the shield. The shielded enemy goes, the stage moves to 2,
        // and the shieldless form appears at the cart's position.
        Shot("PlayerBullet", enemy.transform.position);
        Host.Run(0.02f);
        Assert.DoesNotContain(enemy.gameObject, Host.objects);
        Assert.Equal("Stage: 2", scene.stageText.text);
        Assert.Same(scene.audio.shieldbreak, scene.audio.AudioSource2.clip);
        var shieldless = Host.objects.Single(o => o.transform.parent == cart).GetComponent<Enemy>();
        Near(cart.position, shieldless.transform.position);

        shieldless.hp = 1;
        Shot("PlayerBullet", shieldless.transform.position);
        Host.Run(0.02f);
        Assert.DoesNotContain(shieldless.gameObject, Host.objects);
        Assert.Equal("Stage: 2", scene.stageText.text);
    }

    [Fact]
    public void LevelsSpawnTheirStagesByTheTableAndANewLevelRestoresTheShip()
    {
        var scene = SceneWithShipAside();
        Host.Run(6.6f);
        Assert.Equal("Level: 0", scene.levelText.text);
        // The first stage arrives between 6.6 s and 6.8 s of play and raises the level to 1.
        Assert.Equal("defaultmini1", Spawned(() => Host.Run(0.2f)));
        Assert.Equal("Level: 1", scene.levelText.text);
        Assert.Equal("Stage: 1", scene.stageText.text);

        // Each entry lists the carts that one Progress call spawns, in the order they are made.
        // The fourth entry begins level 2, and the last call spawns nothing.
        string[] stages = { "defaultminiL1 defaultminiR1", "defaultBoss", "defaultminiL1 defaultminiR1",
            "radMini defaultmini1", "radMiniL1 radMiniR1 defaultmini1", "radBoss", "radMiniL1 radMiniR1",
            "radMini spiMini", "spiMiniL1 spiMiniR1 radMini", "spiBoss", "spiMiniL1 radMini defaultminiR1", "" };
        // Lowered to 1 so that the check at the start of level 2 shows hp restored to 3.
        scene.player.hp = 1;
        foreach (var stage in stages)
        {
            Assert.Equal(stage, Spawned(scene.levels.Progress));
            if (stage == "radMini defaultmini1")
            {
                Assert.Equal(3, scene.player.hp);
                Host.Run(0.02f);
                Assert.Equal("Level: 2", scene.levelText.text);
                Assert.Equal("Stage: 1", scene.stageText.text);
            }
        }
    }

    [Fact]
    public void BreakingTheLastStagesShieldShowsTheRestoredHearts()
    {
        var scene = SceneWithShipAside();
        Host.Run(6.8f);
        // Three more calls reach the second defaultminiL1 and defaultminiR1 pair in the table
        // above, the last stage before level 2.
        for (int i = 0; i < 3; i++) scene.levels.Progress();
        for (int i = 0; i < 2; i++)
        {
            Shot("EnemyBullet", scene.ship.transform.position);
            Host.Run(0.02f);
        }
        Assert.Equal(1, scene.HeartsShown);

        var enemy = Host.objects.Last(o => o.CompareTag("Enemy")).GetComponent<Enemy>();
        // Two bullets that empty it in the same step break the shield once.
        enemy.hp = 1;
        Shot("PlayerBullet", enemy.transform.position);
        Shot("PlayerBullet", enemy.transform.position);
        Host.Run(0.02f);
        Assert.Equal("Level: 2", scene.levelText.text);
        Assert.Equal("Stage: 1", scene.stageText.text);
        Assert.Equal(3, scene.HeartsShown);
    }

    [Theory]
    [InlineData(true, 4, true, 4, 4)]
    [InlineData(false, 2, true, 0, 2)]
    [InlineData(true, 3, true, 4, 0)]
    [InlineData(true, 4, false, 0, 0)]
    public void ClassicControllerFiresGunsAndLasersOnTheirCooldownsWhileSpaceIsHeld(bool guns, int lasersEnabled, bool space, int bullets, int lasers)
    {
        var holder = GameScene.Make("Prefabs", null, 0, 0);
        holder.SetActive(false);
        var ship = GameScene.Make("Ship", null, 0, 0);
        GameObject Point(float x) => GameScene.Make("Point", ship.transform, x, 1);
        var gun = Point(-1);
        Host.Add<PlayerController>(ship, ("moveSpeed", 2f), ("guns", guns), ("lasersEnabled", lasersEnabled), ("gunCooldown", 0.5f),
            ("laserCooldown", 1f), ("gun", gun), ("gun1", Point(1)), ("lasers", new[] { Point(-2), Point(-1.5f), Point(1.5f), Point(2) }),
            ("bullet", GameScene.Make("Bullet", holder.transform, 0, 0)), ("laserBullet", GameScene.Make("Laser", holder.transform, 0, 0)));
        Host.SetAxis("Horizontal", -1);
        Host.SetKey(KeyCode.Space, space);
        Host.Run(1.1f);
        // Horizontal -1 at move speed 2 for 1.1 s, which is 55 frames, gives x -2.2.
        Near(new Vector3(-2.2f, 0, 0), ship.transform.position);
        Assert.Equal(guns, gun.activeSelf);
        // Copies come out at the root and keep the template's name, which tells them apart from
        // the templates under the holder.
        Assert.Equal(bullets, Host.objects.Count(o => o.name == "Bullet" && o.transform.parent == null));
        Assert.Equal(lasers, Host.objects.Count(o => o.name == "Laser" && o.transform.parent == null));
    }

    [Fact]
    public void PlayerBulletFliesAlongItsUpAndIsDestroyedOnACollision()
    {
        var bullet = GameScene.Make("Bullet", null, 0, 0);
        bullet.transform.rotation = Quaternion.Euler(0, 0, -90);
        bullet.AddComponent<Collider2D>();
        Host.Add<PlayerBullet>(bullet, ("speed", 5f));
        GameScene.Make("Wall", null, 4, 0).AddComponent<Collider2D>();
        Host.Run(0.5f);
        // Rotated -90 about z, the bullet's up is (1, 0), so speed 5 for 0.5 s gives x 2.5.
        Near(new Vector3(2.5f, 0, 0), bullet.transform.position);
        // The two default 0.5 circles touch once the bullet comes within 1 of the wall at x 4,
        // which it reaches at x 3 in this half second. Neither circle is a trigger, so the bullet
        // gets OnCollisionEnter2D.
        Host.Run(0.5f);
        Assert.DoesNotContain(bullet, Host.objects);
    }

    [Fact]
    public void AngledCameraOrbitsItsPointAboutTheWorldUpAxis()
    {
        var camera = GameScene.Make("Camera", null, 0, 0);
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        Host.Add<CamRotation>(camera, ("point", GameScene.Make("Point", null, 0, 0)));
        Host.Run(1.5f);
        // A quarter turn: 90 degrees about y takes (0, 0, -10) to (-10, 0, 0).
        Near(new Vector3(-10, 0, 0), camera.transform.position);
    }

    [Fact]
    public void TurretStaysUprightWhileItsParentTurns()
    {
        var enemy = GameScene.Make("Enemy", null, 0, 0);
        var turret = GameScene.Make("Turret", enemy.transform, 0, 1);
        turret.AddComponent<TurretScript>();
        enemy.transform.rotation = Quaternion.Euler(0, 0, 90);
        // Before any frame the turret inherits its parent's 90 degree turn, so its up is (-1, 0);
        // after one frame it is upright again.
        Near(new Vector3(-1, 0, 0), turret.transform.up);
        Host.Run(0.02f);
        Near(new Vector3(0, 1, 0), turret.transform.up);
    }
}
