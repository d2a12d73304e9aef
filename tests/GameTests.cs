/*
 * Tests that drive the game only through text commands sent to Program.Do, such as clicks,
 * toggles, slides, mouse, fire, move and wait, then check scene objects, label texts, counts and
 * the static modifiers. The constructor gives every test an empty prefs file, running time, zeroed
 * axes and a cleared quit flag before Program.Start. The helpers find objects by name, list live
 * enemies, place enemy prefabs, aim the mouse and kill enemies with player bullets. The game's
 * statics, such as GameManager's modifiers and Spawner's counts, carry over between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps static state, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, through the start's scenes, commands and frames,
/// then the rules those rest on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every test, whatever the
    /// previous one left behind.
    /// </summary>
    public GameTests()
    {
        // A new file name each time means nothing is saved yet, which is why the menu first shows
        // "Best Wave - 0" and the Graphics toggle starts on.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        // A test that stops while paused would otherwise leave time frozen for the next one.
        Time.timeScale = 1;
        // The axes are static fields set by the "move" command, so they would keep moving the
        // player in the next test.
        Input.horizontal = Input.vertical = 0;
        // Cleared so the quit test sees only its own click.
        Application.quit = false;
        Program.Start();
    }

    /// <summary>
    /// Commands run strictly in the given order, so a click that opens a menu must come before a
    /// click on that menu's buttons.
    /// </summary>
    static void Do(params string[] commands) { foreach (var command in commands) Program.Do(command); }
    /// <summary>
    /// The null-conditional returns null when no object has the name, instead of throwing.
    /// </summary>
    static T Find<T>(string name) where T : class => GameObject.Find(name)?.GetComponent<T>();
    static GameManager Manager => Find<GameManager>("GameManager");
    static GameObject Player => GameObject.Find("Player");
    /// <summary>
    /// Objects stay listed in Engine.objects after a kill, so only enabled controllers on objects
    /// active in the hierarchy count as live enemies.
    /// </summary>
    static List<EnemyController> Enemies => Engine.objects.Select(o => o.GetComponent<EnemyController>()).Where(e => e != null && e.enabled && e.gameObject.activeInHierarchy).ToList();
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
    static GameObject Prefab(int type) => Find<Spawner>("Spawner").enemys[type];
    /// <summary>
    /// The cast to Vector2 drops z, so only distance in the x-y plane is measured.
    /// </summary>
    static float Distance(Component a, Vector3 b) => ((Vector2)(a.transform.position - b)).magnitude;
    /// <summary>
    /// The order is health, speed, reload, bullet, then firing type, and tests compare whole
    /// arrays, such as all ones after Play.
    /// </summary>
    static float[] Mods => new[] { GameManager.HealthMod, GameManager.SpeedMod, GameManager.ReloadMod, GameManager.BulletMod, GameManager.Firingtype };

    /// <summary>
    /// Console output goes into the returned writer, so a test can search it for lines such as
    /// "Sound: Hit".
    /// </summary>
    static StringWriter Printed()
    {
        var printed = new StringWriter();
        Console.SetOut(printed);
        return printed;
    }

    /// <summary>Play with the spawners idle, so that a test places what it needs.</summary>
    static void PlayQuiet()
    {
        Do("click Play");
        // Set straight after the click with no wait between, so whatever Play assigns is replaced
        // before any spawner runs.
        Manager.WaveEnemies = 0;
    }

    /// <summary>
    /// WaveDone ends the wave without killing anything. Continue then opens the upgrades and Next
    /// Wave starts the following wave, which shows "Wave - 2" when called from wave 1.
    /// </summary>
    static void NextWave()
    {
        Manager.WaveDone();
        Do("click Continue", "click Next Wave");
    }

    static EnemyController Spawn(int type, float x, float y) =>
        UnityEngine.Object.Instantiate(Prefab(type), new Vector3(x, y, 0), Quaternion.identity).GetComponent<EnemyController>();

    /// <summary>
    /// The helper treats screen point 400,300 as the player and 30 pixels as one unit. For example,
    /// an enemy 2 units right and 1 up gives "mouse 460 330". Invariant formatting keeps a dot as
    /// the decimal sign in every culture.
    /// </summary>
    static void AimAt(Component target)
    {
        var gap = target.transform.position - Player.transform.position;
        Do(FormattableString.Invariant($"mouse {400 + gap.x * 30} {300 + gap.y * 30}"));
    }

    /// <summary>Two player bullets land on each weak enemy in the same step.</summary>
    static void Kill(params EnemyController[] enemies)
    {
        foreach (var enemy in enemies)
        {
            // With health 1 any hit is lethal whatever the enemy type.
            enemy.health = 1;
            for (int i = 0; i < 2; i++)
                UnityEngine.Object.Instantiate(Find<ShootBullet>("cursor").bullet, enemy.transform.position, Quaternion.identity);
        }
        // One short step lets the bullets collide before the test checks the result.
        Do("wait 0.02");
    }

    [Fact]
    public void MenuComesFirstAndShowsTheBestWave()
    {
        Assert.Equal("Best Wave - 0", Find<TMP_Text>("Best Wave").text);
        PlayerPrefs.SetFloat("BestWave", 3);
        // Going to Settings and back rebuilds the menu, so the label reads the value saved after
        // the first check.
        Do("click Settings", "click Back");
        Assert.Equal("Best Wave - 3", Find<TMP_Text>("Best Wave").text);
    }

    [Fact]
    public void FreshInstallHasGoodGraphicsOnTheToggleAndTheCamera()
    {
        Do("click Settings");
        Assert.True(Find<Toggle>("Graphics").isOn);
        Assert.Equal(LayerMask.NameToLayer("pp"), GameObject.Find("Main Camera").layer);
    }

    /// <summary>
    /// The camera layer must drop to 0 at once. A fresh start must then restore the toggle, the
    /// slider and the mixer from the saved file.
    /// </summary>
    [Fact]
    public void SettingsAreSavedAppliedAndComeBack()
    {
        Do("click Settings", "toggle Graphics", "slide Volume -20", "click Back");
        Assert.NotNull(GameObject.Find("Play"));
        Assert.Null(GameObject.Find("Settings Menu"));
        Assert.Equal(0, GameObject.Find("Main Camera").layer);
        // The mixer is set to 0 first, so a later -20 can only come from the saved setting being
        // applied at start.
        Scenes.mixer.SetFloat("Volume", 0);
        PlayerPrefs.path = PlayerPrefs.path; // a new run reads the file again
        Program.Start();
        Do("click Settings");
        Assert.False(Find<Toggle>("Graphics").isOn);
        Assert.Equal(-20, Find<Slider>("Volume").value);
        Assert.True(Scenes.mixer.GetFloat("Volume", out var volume) && volume == -20);
        Assert.Equal(0, GameObject.Find("Main Camera").layer);
    }

    [Fact]
    public void VideosOpensTheLinkAndQuitEndsTheRun()
    {
        // Videos is judged only by the line it prints, and Quit only by the flag it sets, so the
        // test run keeps going.
        var printed = Printed();
        Do("click Videos", "click Quit");
        Assert.Contains("Opening https://videos.example/@gamestudio", printed.ToString());
        Assert.True(Application.quit);
    }

    [Fact]
    public void PlayStartsANewRunAtWaveOne()
    {
        // Every value is set away from its start, so each assertion proves that Play resets it,
        // even the cursor's ShootingType while shootingType is 3.
        GameManager.Wave = 5;
        GameManager.HealthMod = GameManager.SpeedMod = GameManager.ReloadMod = GameManager.BulletMod = 2;
        GameManager.Firingtype = 123;
        GameManager.shootingType = 3;
        Spawner.CurEntities = 7;
        Do("click Play");
        Assert.Equal("Wave - 1", Find<TMP_Text>("Wave").text);
        Assert.Equal(new float[] { 1, 1, 1, 1, 1 }, Mods);
        Assert.Equal(1, Find<ShootBullet>("cursor").ShootingType);
        Assert.Equal(0, Spawner.CurEntities);
    }

    [Fact]
    public void PlayerMovesWithTheAxesAndTheCameraAndCursorFollow()
    {
        PlayQuiet();
        GameManager.SpeedMod = 1.5f;
        // x lands near 9 rather than about 6.4, so the diagonal input is not shortened. Because y
        // equals -x, both axes move at the same speed.
        Do("move 1 -1", "wait 1");
        var position = Player.transform.position;
        Assert.InRange(position.x, 9f, 9.3f); // speed 6 x 1.5 for about a second
        Assert.Equal(-position.x, position.y);
        Assert.Equal(position, GameObject.Find("Main Camera").transform.position);
        Assert.Equal(position, GameObject.Find("cursor").transform.position);
    }

    [Fact]
    public void SingleFireShootsAtTheMouseWithItsCooldown()
    {
        PlayQuiet();
        GameManager.ReloadMod = 0.5f;
        // With a 0.5 reload modifier, the second press comes during the cooldown and is ignored,
        // leaving a single bullet.
        Do("mouse 700 300", "fire down", "fire up", "fire down", "fire up");
        var bullet = Assert.Single(Tagged("PlrBullet"));
        Assert.InRange(Find<Image>("Cooldown").fillAmount, 0.05f, 0.2f);
        Do("wait 0.5", "fire down");
        Assert.Equal(2, Tagged("PlrBullet").Length);
        // The mouse is 300 pixels right of 400,300, so the shot flies along +x with y staying 0.
        Assert.InRange(bullet.transform.position.x, 10, 12);
        Assert.Equal(0, bullet.transform.position.y, 2);
        // Six seconds later every player bullet is gone.
        Do("wait 6");
        Assert.Empty(Tagged("PlrBullet"));
    }

    [Fact]
    public void AutoRepeatsWhileHeldAndMultiSpreads()
    {
        PlayQuiet();
        // shootingType only takes effect when the next wave starts, which is why NextWave follows.
        GameManager.shootingType = 2;
        NextWave();
        Do("fire down", "wait 1");
        Assert.InRange(Tagged("PlrBullet").Length, 5, 6); // one each 0.2 seconds
        Do("fire up", "wait 1");
        // After release the count stays the same, so firing stopped while the earlier bullets are
        // still alive.
        Assert.InRange(Tagged("PlrBullet").Length, 5, 6);
        GameManager.shootingType = 3;
        NextWave();
        Do("fire down");
        Assert.Equal(11, Tagged("PlrBullet").Length); // TimesToShoot + 1
    }

    [Fact]
    public void SpawnersSendTheWaveTotalWithKindsByWave()
    {
        Do("click Play", "wait 5");
        Assert.Equal(6, Enemies.Count);
        Assert.All(Enemies, enemy => Assert.Equal(0, enemy.enemyType));
        Kill(Enemies.ToArray());
        GameManager.Wave = 2;
        Do("click Continue", "click Next Wave", "wait 9"); // two rounds of the four spawners
        Assert.Equal(10, Enemies.Count);
        Assert.All(Enemies, enemy => Assert.InRange(enemy.enemyType, 0, 1));
    }

    [Fact]
    public void EnemiesChaseStopInsideTheStopSensorAndShootByType()
    {
        PlayQuiet();
        // Enemies are placed 9 units above and below the player, the first of type 1 and the
        // second of type 0.
        var single = Spawn(1, 0, 9);
        var spread = Spawn(0, 0, -9);
        Do("wait 4");
        Assert.False(single.canMove || spread.canMove);
        Assert.InRange(single.transform.position.y, 2.5f, 3.2f);
        foreach (var old in Tagged("EnemyBullet")) UnityEngine.Object.Destroy(old);
        // Cooldown 0 makes each enemy fire on the next step, and cooldown 100 keeps it to that one
        // shot, so the bullets can be counted.
        single.curcooldown = spread.curcooldown = 0;
        single.cooldown = spread.cooldown = 100;
        Do("wait 0.02");
        Assert.Equal(1, Tagged("EnemyBullet").Count(b => Distance(single, b.transform.position) < 1)); // from the muzzle
        Assert.Equal(3, Tagged("EnemyBullet").Count(b => Distance(spread, b.transform.position) < 0.1f)); // timestoshoot + 1
        // With the player 40 units away, the enemy is outside its stop range, so it moves again
        // and stops shooting.
        Player.transform.position = new Vector3(40, 0, 0);
        Do("wait 0.02");
        Assert.True(single.canMove && !single.canShoot);
    }

    [Fact]
    public void PlayerBulletsHurtAndTheLastKillCompletesTheWave()
    {
        var printed = Printed();
        Do("click Play");
        // Two enemies, frozen in place, so every aimed shot hits the first of them.
        Manager.WaveEnemies = 2;
        Do("wait 4.5");
        Enemies.ForEach(enemy => enemy.canMove = false);
        AimAt(Enemies[0]);
        Do("fire down", "wait 1.5");
        Assert.InRange(Enemies.Sum(enemy => enemy.health), 140, 170); // 30 to 60 off one of them
        Assert.Contains("Sound: Hit", printed.ToString());
        var effect = GameObject.Find("Hit Effect");
        var toPlayer = ((Vector2)(Player.transform.position - effect.transform.position)).normalized;
        // A dot product of 1 between the effect's up direction and the direction to the player
        // means the hit effect faces the player.
        Assert.Equal(1, ((Vector2)effect.transform.up).x * toPlayer.x + ((Vector2)effect.transform.up).y * toPlayer.y, 2);
        // At most 12 aimed rounds, and the loop stops early once the enemies are gone.
        for (int shot = 0; shot < 12 && Enemies.Count > 0; shot++)
        {
            AimAt(Enemies[0]);
            Do("fire down", "wait 1");
        }
        Assert.Contains("Sound: Dead", printed.ToString());
        Assert.NotNull(GameObject.Find("Death Effect"));
        Assert.False(effect.activeInHierarchy); // gone after 2 seconds
        Assert.NotNull(GameObject.Find("Continue"));
        int bullets = Tagged("PlrBullet").Length;
        // After the wave ends, input neither moves the player nor adds bullets.
        Do("move 1 0", "wait 0.5", "fire down");
        Assert.Equal(0, Player.transform.position.x);
        Assert.True(Tagged("PlrBullet").Length <= bullets);
    }

    [Fact]
    public void ContinueOffersThreeDifferentUpgradesAndOnePickApplies()
    {
        PlayQuiet();
        Manager.WaveDone();
        Do("click Continue");
        Assert.Null(GameObject.Find("Continue"));
        Assert.Equal(3, Manager.Upgrades.Select(u => u.GetComponentInChildren<TMP_Text>().text).Distinct().Count());
        Do("click Upgrade 2");
        var picked = Mods;
        // Any change to one of the five values counts, since the upgrade offered is random.
        Assert.NotEqual(new float[] { 1, 1, 1, 1, 1 }, picked);
        Assert.False(Find<Button>("Upgrade 2").interactable);
        // Once one upgrade is picked, the other slots do nothing for that wave.
        Do("click Upgrade 1", "click Upgrade 3");
        Assert.Equal(picked, Mods);
        // Thirty more waves check that the three offered upgrades are always different, with both
        // firing modes unlocked from the tenth wave on.
        for (int load = 0; load < 30; load++)
        {
            if (load == 10) GameManager.Firingtype = 123; // both modes unlocked
            NextWave();
            Assert.Equal(3, Manager.Upgrades.Select(u => u.GetComponent<UpgradeButton>().ButtonUpgrade).Distinct().Count());
        }
    }

    [Fact]
    public void ChosenFireModeHoldsFromTheNextWave()
    {
        PlayQuiet();
        // 12 is the value that unlocks Auto, as the unlock test shows.
        GameManager.Firingtype = 12;
        Manager.WaveDone();
        Do("click Continue", "click Auto");
        Assert.False(Find<Button>("Auto").interactable);
        Assert.True(Find<Button>("Single").interactable);
        // The choice marks the buttons at once but leaves ShootingType at 1 until Next Wave.
        Assert.Equal(1, Find<ShootBullet>("cursor").ShootingType);
        Do("click Next Wave");
        Assert.Equal(2, Find<ShootBullet>("cursor").ShootingType);
    }

    [Fact]
    public void NextWaveKeepsTheModifiers()
    {
        PlayQuiet();
        GameManager.SpeedMod = 1.3f;
        GameManager.Firingtype = 13;
        NextWave();
        Assert.Equal("Wave - 2", Find<TMP_Text>("Wave").text);
        Assert.Equal(new[] { 1, 1.3f, 1, 1, 13 }, Mods);
    }

    [Fact]
    public void EnemyBulletsHurtThePlayerAndDeathSavesTheBestWave()
    {
        PlayerPrefs.SetFloat("BestWave", 3);
        // Runs with wave 1 and then wave 4, one below and one above the saved best of 3.
        for (float wave = 1; wave <= 4; wave += 3)
        {
            PlayQuiet();
            GameManager.Wave = wave;
            GameManager.HealthMod = 0.5f;
            var player = Find<PlayerController>("Player");
            player.damage = 10;
            var enemyBullet = Prefab(0).GetComponent<EnemyController>().bullet;
            UnityEngine.Object.Instantiate(enemyBullet, Player.transform.position, Quaternion.identity);
            Do("wait 0.1");
            // One hit with damage 10 and HealthMod 0.5 must leave health at 95, and the bullet
            // must be destroyed on impact.
            Assert.Equal(95, player.health);
            Assert.Empty(Tagged("EnemyBullet"));
            player.health = 5;
            UnityEngine.Object.Instantiate(enemyBullet, Player.transform.position, Quaternion.identity);
            Do("wait 0.1");
            // The death at health 5 must show the larger of the current wave and the saved 3.
            Assert.Equal("Best Wave - " + Math.Max(wave, 3), Find<TMP_Text>("Best Wave").text);
        }
        // Reloading the file proves that 4 was written to disk, not only shown.
        PlayerPrefs.path = PlayerPrefs.path;
        Assert.Equal(4, PlayerPrefs.GetFloat("BestWave"));
    }

    [Fact]
    public void PauseStopsTimeResumeGoesOnAndMenuGoesBack()
    {
        PlayQuiet();
        // While paused, time scale is 0 and the move command changes nothing.
        Do("click Pause", "move 1 0", "wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, Player.transform.position.x);
        Do("click Resume", "wait 0.5");
        Assert.Null(GameObject.Find("Pause Menu"));
        Assert.True(Player.transform.position.x > 0);
        Do("click Pause", "click Menu");
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(GameObject.Find("Play"));
    }

    [Fact]
    public void EverySlotAppliesEachUpgradeOnceAWave()
    {
        PlayQuiet();
        for (int slot = 1; slot <= 3; slot++)
            for (int upgrade = 1; upgrade <= 4; upgrade++)
            {
                GameManager.HealthMod = GameManager.SpeedMod = GameManager.ReloadMod = GameManager.BulletMod = 1;
                // Allreadychoose is cleared once, so the second ApplyUpgrade must be ignored,
                // giving a single step: 1 gives health 0.9, 2 speed 1.1, 3 reload 0.9, 4 bullet
                // 1.1.
                Manager.Allreadychoose = false;
                Manager.Upgrades[slot - 1].GetComponent<UpgradeButton>().ButtonUpgrade = upgrade;
                Manager.ApplyUpgrade(slot);
                Manager.ApplyUpgrade(slot);
                Assert.Equal(new[] { upgrade == 1 ? 0.9f : 1, upgrade == 2 ? 1.1f : 1, upgrade == 3 ? 0.9f : 1, upgrade == 4 ? 1.1f : 1, 1 }, Mods);
            }
    }

    [Fact]
    public void AutoAndMultiUnlockAs12And13ThenBothAs123()
    {
        PlayQuiet();
        foreach (var (first, unlocked) in new[] { (5, 12), (6, 13) })
        {
            GameManager.Firingtype = 1;
            // 11 - first picks the other unlock, so 5 then 6 gives 12 then 123, and 6 then 5 gives
            // 13 then 123.
            foreach (var (upgrade, expected) in new[] { (first, unlocked), (11 - first, 123) })
            {
                Manager.Allreadychoose = false;
                Manager.Upgrades[0].GetComponent<UpgradeButton>().ButtonUpgrade = upgrade;
                Manager.ApplyUpgrade(1);
                Assert.Equal(expected, GameManager.Firingtype);
            }
        }
        Assert.True(Manager.auto.activeSelf && Manager.multi.activeSelf);
    }

    [Fact]
    public void LiveEnemiesStayUnderTheCap()
    {
        Do("click Play");
        Manager.WaveEnemies = 20;
        Do("wait 4.5");
        Assert.Equal(6, Enemies.Count); // 4 + 2 x wave 1
        Kill(Enemies[0]);
        // After one kill the spawners refill to the cap of 6 within a second, and WaveEntities
        // counts 7 spawned so far.
        Do("wait 1");
        Assert.Equal(6, Enemies.Count);
        Assert.Equal(7, Spawner.WaveEntities);
    }

    [Fact]
    public void WaveEndsOnlyWhenAllItsEnemiesSpawnedAndDiedEachCountedOnce()
    {
        Do("click Play", "wait 0.1");
        Manager.WaveEnemies = 4;
        // Two per spawner at most, so the first batch cannot hold all four enemies of the wave.
        foreach (var spawner in Tagged("Spawner")) spawner.GetComponent<Spawner>().MaxEntities = 2;
        Do("wait 4");
        Kill(Enemies.ToArray());
        // CurEntities reaches 0 and no lower, even though each enemy took two bullets in the same
        // step.
        Assert.Equal(0, Spawner.CurEntities);
        // Every live enemy is dead, but the wave is not complete because not all four have
        // spawned.
        Assert.Null(GameObject.Find("Wave Complete"));
        Do("wait 1");
        Kill(Enemies.ToArray());
        // Exactly the wave's four enemies spawned, and only then does the complete screen show.
        Assert.Equal(4, Spawner.WaveEntities);
        Assert.NotNull(GameObject.Find("Wave Complete"));
    }
}
