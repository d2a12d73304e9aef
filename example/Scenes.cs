// The Menu and Game scenes, built in code from the game's scripts as Unity's scene files would hold
// them. Sprites and sounds are blank placeholders that carry only a name.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Engine.Load with waking held back, so every field below is wired before
/// any Awake or OnEnable. Objects are listed in creation order, which Show and the lookup by name
/// follow.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Shared by every Menu build, so values set on it survive going to the game and back, while
    /// the rest of the menu is rebuilt.
    /// </summary>
    public static readonly AudioMixer mixer = new AudioMixer { name = "Mixer" };

    public static void Menu()
    {
        var graphics = MainCamera();
        var buttons = New("MenuButtons").AddComponent<MenuButtons>();
        var main = New("Main Menu");
        main.AddComponent<BestWave>().besttext = New("Best Wave", main).AddComponent<TMP_Text>();
        Button("Play", main, buttons.Play);
        Button("Settings", main, buttons.OpenMenu);
        Button("Videos", main, buttons.Openurl);
        Button("Quit", main, buttons.Quit);
        var settings = New("Settings Menu");
        // Starts inactive, so its toggle, slider and Back button are not on the screen until the
        // object is activated.
        settings.SetActive(false);
        var toggle = New("Graphics", settings).AddComponent<Toggle>();
        toggle.onValueChanged = on => { buttons.changeGraphics(toggle); graphics.UpdateGraphics(); };
        var slider = New("Volume", settings).AddComponent<Slider>();
        slider.minValue = -80;
        slider.maxValue = 0;
        slider.onValueChanged = value => buttons.changeVolume(slider);
        Button("Back", settings, buttons.CloseMenu);
        // The menu script gets its objects only after they exist. Here mainMenu is the main menu,
        // while in Game it is the pause menu.
        buttons.mainMenu = main;
        buttons.settingsMenu = settings;
        buttons.toggle = toggle;
        buttons.sliderobj = slider;
        buttons.mixer = mixer;
    }

    public static void Game()
    {
        var manager = New("GameManager").AddComponent<GameManager>();
        var buttons = New("MenuButtons").AddComponent<MenuButtons>();
        var hud = New("HUD");
        manager.wave = New("Wave", hud).AddComponent<TMP_Text>();
        var bar = New("Cooldown", hud).AddComponent<Image>();
        var pause = New("Pause Menu");
        pause.SetActive(false);
        pause.AddComponent<PauseTime>();
        // The Pause button only activates the pause menu. The first activation wakes its PauseTime
        // script with Awake, then OnEnable.
        Button("Pause", hud, () => pause.SetActive(true));
        Button("Resume", pause, buttons.Resume);
        Button("Menu", pause, buttons.goMenu);
        buttons.mainMenu = pause;

        // The wave-complete menu holds two screens. Only the continue screen is visible when the
        // menu is first shown, since the upgrade screen starts hidden.
        manager.WaveCompMenu = New("Wave Complete");
        manager.WaveCompMenu.SetActive(false);
        buttons.continuescreen = New("Continue Screen", manager.WaveCompMenu);
        Button("Continue", buttons.continuescreen, buttons.UpgradeScreen);
        var upgradeScreen = buttons.upgradescreen = New("Upgrade Screen", manager.WaveCompMenu);
        upgradeScreen.SetActive(false);
        // Slots 1 to 3 each capture their own number, so the second button calls ApplyUpgrade(2).
        // Each slot holds an Image, an UpgradeButton and a Label text child.
        manager.Upgrades = Enumerable.Range(1, 3).Select(slot =>
        {
            var upgrade = Button("Upgrade " + slot, upgradeScreen, () => manager.ApplyUpgrade(slot)).gameObject;
            upgrade.AddComponent<Image>();
            upgrade.AddComponent<UpgradeButton>();
            New("Label", upgrade).AddComponent<TMP_Text>();
            return upgrade;
        }).ToArray();
        manager.Upgradesprite = new[] { "Health", "Speed", "Reload", "Bullet", "Auto", "Multi" }.Select(art => new Sprite { name = art }).ToArray();
        // Fire modes 1, 2 and 3. Only Single is visible at first; Auto and Multi start hidden.
        manager.single = Button("Single", upgradeScreen, () => manager.ChangeFire(1)).gameObject;
        manager.auto = Button("Auto", upgradeScreen, () => manager.ChangeFire(2)).gameObject;
        manager.multi = Button("Multi", upgradeScreen, () => manager.ChangeFire(3)).gameObject;
        manager.auto.SetActive(false);
        manager.multi.SetActive(false);
        Button("Next Wave", upgradeScreen, buttons.NextWave);

        var player = New("Player");
        player.AddComponent<PlayerController>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        // Two box sensors, 5 and 12 units wide, each tagged with its name. As children at zero
        // offset they move with the player.
        foreach (var (sensor, size) in new[] { ("StopSensor", 5f), ("ShootSensor", 12f) })
        {
            var child = New(sensor, player);
            child.tag = sensor;
            child.AddComponent<Collider2D>().size = new Vector2(size, size);
        }
        MainCamera().gameObject.AddComponent<followPlayer>().player = player.transform;

        // The gun rides on a cursor that follows the player, and the manager keeps the cursor as
        // its gun.
        var cursor = manager.gun = New("cursor");
        cursor.AddComponent<followPlayer>().player = player.transform;
        var gun = cursor.AddComponent<ShootBullet>();
        gun.orientation = cursor.AddComponent<LookAtCamera>();
        // Player bullets move at 20 and enemy bullets at 8. As prefabs they stay out of the scene
        // until copied.
        gun.bullet = Bullet("Bullet", "PlrBullet", 20);
        gun.CoolDownBar = bar;
        gun.ShootSound = new AudioClip { name = "Shoot" };
        gun.audiosource = cursor.AddComponent<AudioSource>();

        var enemyBullet = Bullet("Enemy Bullet", "EnemyBullet", 8);
        var hit = Effect("Hit Effect", player);
        var death = Effect("Death Effect", player);
        // Four enemy prefabs, types 0 to 3, share one bullet prefab and the two effects. When an
        // enemy is copied, Shoot is remapped to the copy's own Muzzle, 0.8 above it, while the
        // bullet, effects and clips stay shared.
        var enemies = Enumerable.Range(0, 4).Select(type =>
        {
            var enemy = Prefab("Enemy", "Enemy");
            enemy.AddComponent<SpriteRenderer>();
            enemy.AddComponent<PolygonCollider2D>();
            enemy.AddComponent<Rigidbody2D>();
            var control = enemy.AddComponent<EnemyController>();
            control.enemyType = type;
            control.timestoshoot = 2;
            control.bullet = enemyBullet;
            control.Shoot = New("Muzzle", enemy, 0, 0.8f);
            control.particle = hit;
            control.bigparticle = death;
            control.AudioSource = enemy.AddComponent<AudioSource>();
            control.Hit = new AudioClip { name = "Hit" };
            control.Dead = new AudioClip { name = "Dead" };
            return enemy;
        }).ToArray();
        // One spawner at each corner, 14 across and 10 up or down from the centre. All are given
        // the same enemy array and manager.
        foreach (var (x, y) in new[] { (-14f, 10f), (14f, 10f), (-14f, -10f), (14f, -10f) })
        {
            var spawner = New("Spawner", null, x, y);
            spawner.tag = "Spawner";
            var spawn = spawner.AddComponent<Spawner>();
            spawn.enemys = enemies;
            spawn.GameManager = manager;
        }
    }

    /// <summary>
    /// The parent is set first because its setter keeps world position. The localPosition set
    /// afterwards is then an offset, e.g. Muzzle at (0, 0.8) from its enemy.
    /// </summary>
    static GameObject New(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var obj = new GameObject(name);
        obj.transform.parent = parent?.transform;
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    static Button Button(string name, GameObject parent, Action click)
    {
        var button = New(name, parent).AddComponent<Button>();
        button.onClick = click;
        return button;
    }

    /// <summary>
    /// Tagged MainCamera so Camera.main finds it. Each scene builds its own camera.
    /// </summary>
    static ChangeGraphics MainCamera()
    {
        var camera = New("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var graphics = camera.AddComponent<ChangeGraphics>();
        graphics.cameraobj = camera;
        return graphics;
    }

    static GameObject Prefab(string name, string tag)
    {
        var prefab = New(name);
        // The flag keeps the prefab and its children out of activeInHierarchy, so the engine's
        // messages, Find and the command lookups skip it. Copies don't carry the flag, so each
        // instance is live.
        prefab.asset = true;
        prefab.tag = tag;
        return prefab;
    }

    static GameObject Bullet(string name, string tag, float speed)
    {
        var bullet = Prefab(name, tag);
        bullet.AddComponent<Rigidbody2D>();
        // Bullets overlap as a 0.3 by 0.3 box instead of the default 1 by 1.
        bullet.AddComponent<Collider2D>().size = new Vector2(0.3f, 0.3f);
        bullet.AddComponent<MoveBullet>().speed = speed;
        return bullet;
    }

    static GameObject Effect(string name, GameObject player)
    {
        var effect = Prefab(name, "Untagged");
        effect.AddComponent<Destroy>().player = player;
        return effect;
    }
}
