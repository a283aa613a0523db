// The host's scenes: "Menu" and "HomeLand" built in code as their scene files would be: the objects,
// their components and inspector values, prefabs as assets, blank sprites with a size, colliders,
// Animators with their parameters and state lengths. Values not set here stay as the scripts set them.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.GameScripts;
using Assets.Scripts.GameScripts.GoogleServices;
using Assets.Scripts.GameScripts.Scores;
using Assets.Scripts.GameScripts.Sounds;
using Assets.Scripts.GameScripts.SpawnScripts;
using Assets.Scripts.GameScripts.SpawnScripts.Enemies;
using Assets.Scripts.ItemsScripts;
using Assets.Scripts.ItemsScripts.Background;
using Assets.Scripts.ItemsScripts.Boosters;
using Assets.Scripts.ItemsScripts.Damage;
using Assets.Scripts.ItemsScripts.Damage.Enemies;
using Assets.Scripts.ItemsScripts.Damage.Enemies.Pirates;
using Assets.Scripts.ItemsScripts.Messages;
using Assets.Scripts.MainCharacter.Components.Weapons;
using Assets.Scripts.MainCharacter.Components.Weapons.Ammunition;
using Assets.Scripts.MainCharacter.Components.Weapons.Ammunition.Missiles;
using Assets.Scripts.MainCharacter.Components.Weapons.Cannons;
using Assets.Scripts.SpritesHelpers;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code when SceneManager loads it, and steps the Host frame by
/// frame for a set time or until a condition holds. Each builder creates plain GameObjects, adds
/// components and assigns their fields directly, and uses Host.Prefab for objects that serve as
/// prefabs.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Compared with scene.name in the sceneLoaded handler; a scene with any other name gets
    /// nothing built.
    /// </summary>
    public const string Menu = "Menu";
    public const string HomeLand = "HomeLand";
    /// <summary>
    /// One step of Run: 1/60 s, about 0.0167 s, so one second of Run is about 60 Host.Step calls.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>
    /// Keeps the sceneLoaded handler to a single subscription; a second subscription would build
    /// every scene's objects twice on each load.
    /// </summary>
    private static bool registered;

    /// <summary>The HomeLand game over panel: it hides itself at Awake, so the Find calls miss it.</summary>
    public static GameOverPanel GameOverPanel { get; private set; }

    /// <summary>Builds each scene when SceneManager loads it (subscribes once).</summary>
    public static void Register()
    {
        if (registered)
        {
            return;
        }
        registered = true;
        // The handler runs on every scene load, whatever the load mode, and picks the builder by
        // name only.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == Menu)
            {
                BuildMenu();
            }
            else if (scene.name == HomeLand)
            {
                BuildHomeLand();
            }
        };
    }

    /// <summary>Steps frames of FrameTime until `until` holds or `seconds` have passed; returns the seconds stepped.</summary>
    public static float Run(float seconds, Func<bool> until = null)
    {
        // The running total goes up by exactly FrameTime per step, so the result is a whole number
        // of frames and can pass `seconds` by less than one frame.
        float stepped = 0f;
        // `until` is checked before each step: if it already holds, nothing is stepped and 0 is
        // returned; with no `until`, only the time limit ends the loop.
        while (stepped < seconds && (until == null || !until()))
        {
            // The step runs before the next check, so `until` always sees the state after the
            // latest frame.
            Host.Step(FrameTime);
            stepped += FrameTime;
        }
        return stepped;
    }

    public static void BuildMenu()
    {
        // The menu's UI root: the canvas that MainMenuController receives, with the mute toggle
        // and the no-ads button as children placed below its centre.
        var canvasObject = new GameObject("MainMenuCanvas");
        var canvas = canvasObject.AddComponent<Canvas>();
        canvasObject.AddComponent<CanvasGroup>();
        var mute = Child(canvasObject, "MuteMusicToggle", 0f, -3f).AddComponent<Toggle>();
        var btnNoAds = Child(canvasObject, "BtnNoAds", 0f, -5f);
        btnNoAds.AddComponent<Image>();

        var menuObject = new GameObject("MainMenuController");
        var music = menuObject.AddComponent<AudioSource>();
        music.clip = new AudioClip("MenuMusic");
        music.Play(); // play on awake
        // The controller's canvas, toggle and PlayGamesManager fields are assigned right after
        // AddComponent, in place of inspector values.
        var menu = menuObject.AddComponent<MainMenuController>();
        menu.canvasMainUI = canvas;
        menu.muteMusic = mute;
        menu.playGamesManager = new GameObject("PlayGamesManager");
        // Wires the toggle's change event to the controller in code, as the scene's event binding
        // would.
        mute.onValueChanged.AddListener(menu.MuteMusic_OnToggleChange);

        // StoreManager gets the same BtnNoAds object made above.
        new GameObject("StoreManager").AddComponent<StoreManager>().btnNoAds = btnNoAds;
    }

    public static void BuildHomeLand()
    {
        // Collects every spawner made through Spawner<T>, including the wave system's child
        // spawners, so the GameController can be given to all of them once it exists.
        var spawners = new List<BaseSpawnController>();

        // Orthographic size 10: the portrait screen shows x in +-5.6, y in +-10.
        var cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        // MainCameraLimits reads this orthographic size as the half-height, so the visible y range
        // is -10 to 10 around the camera at the origin.
        cameraObject.AddComponent<Camera>().orthographicSize = 10f;

        var musicObject = new GameObject("GameMusicController");
        musicObject.AddComponent<AudioSource>();
        musicObject.AddComponent<GameMusicController>().normalMusic = new AudioClip("NormalMusic");
        var soundsObject = new GameObject("SoundsController");
        soundsObject.AddComponent<AudioSource>();
        soundsObject.AddComponent<SoundsController>();
        new GameObject("BoostManager").AddComponent<BoostManager>();

        // The HUD: fuel warning, "+N" score panel, waves panel, game over panel.
        var hud = new GameObject("HUD");
        hud.AddComponent<Canvas>();
        // Kept inactive here and handed to the ship as its fuelMessage further down.
        var fuelMessage = Label(hud, "FuelMessage", "LOW FUEL", 0f, 6f).gameObject;
        fuelMessage.SetActive(false);
        var scoreWonObject = Child(hud, "ScoreWonPanel", 0f, 8f);
        scoreWonObject.AddComponent<ScoreWonPanel>().txtScore = Label(scoreWonObject, "TxtScore", "", 0f, 0f);
        var wavesPanel = Child(hud, "WavesMessagePanel", 0f, 2f);
        var txtCurrentWaves = Label(wavesPanel, "TxtCurrentWaves", "0", 0f, 0f);
        var gameOverObject = Child(hud, "GameOverPanel", 0f, 0f); // active at load: its Awake hides it
        // Reassigned on each HomeLand build, so it refers to the panel of the most recent load.
        GameOverPanel = gameOverObject.AddComponent<GameOverPanel>();
        GameOverPanel.txtGameScoreValue = Label(gameOverObject, "TxtGameScore", "0", 0f, 2f);
        GameOverPanel.txtLastHighScoreValue = Label(gameOverObject, "TxtHighScore", "0", 0f, 0f);
        var newRecord = Child(gameOverObject, "ImgHighScore", 2f, 2f);
        GameOverPanel.imgHighScore = newRecord.AddComponent<Image>();
        // The new-record image starts hidden.
        newRecord.SetActive(false);
        GameOverPanel.waitCountScore = 0.05f; // the scene's count step: the score counts up in a few seconds
        var txtCountWaves = Label(gameOverObject, "TxtCountWaves", "0", -1f, -2f);
        var txtTopCountWaves = Label(gameOverObject, "TxtTopCountWaves", "0", 1f, -2f);

        // Background: the planet of the intro, stars, nebulas.
        var planetObject = new GameObject("Planet");
        // At y 20 with a 10-unit sprite it spans y 15 to 25, wholly above the camera's top edge at
        // 10, so the planet starts off screen.
        planetObject.transform.position = new Vector3(0f, 20f);
        Sprite(planetObject, 10f, 10f);
        var planet = planetObject.AddComponent<Planet>();
        planet.speed = 3f;
        planet.maxSpeed = 1.5f;
        // Two star prefabs: small ones (0.1) moving at 4 and big ones (0.25) moving at 6;
        // Background fixes each speed.
        Spawner<StartsBackgroundSpawn>("StartsBackgroundSpawn", spawners).starts = new List<GameObject>
        {
            Background<Star>("StarSmall", 0.1f, 4f), Background<Star>("StarBig", 0.25f, 6f)
        };
        Spawner<NebulaSpawnController>("NebulaSpawnController", spawners).nebulas = new List<GameObject>
        {
            Background<MoveItem>("NebulaBlue", 6f, 1f), Background<MoveItem>("NebulaRed", 5f, 1.5f)
        };

        // The ship: Animator, "Shield" child, weapon with two cannons, standard ammo and cooldown.
        var shipObject = new GameObject("UserMainShip");
        // Three units above the camera's bottom edge at -10.
        shipObject.transform.position = new Vector3(0f, -7f);
        shipObject.transform.localScale = new Vector3(0.6f, 0.6f, 1f); // the engine's limit assumes 0.6
        Sprite(shipObject, 2f, 2f);
        // Collider radius 0.8, the area used for hits and pickups on the ship.
        Collider(shipObject, 0.8f);
        var ship = shipObject.AddComponent<UserMainShip>();
        // Default state "Idle"; the listed names become the Animator's parameters, and the
        // transitions below map three of them to the states they lead to.
        ship.animator = Anim(shipObject, "Idle", "TravelToIdle", "TravelToDMG", "IdleToTavel");
        ship.animator.transitions["IdleToTavel"] = "AtlasCharacter_Travel";
        ship.animator.transitions["TravelToIdle"] = "Idle";
        ship.animator.transitions["TravelToDMG"] = "AtlasCharacter_DMG";
        ship.fuelMessage = fuelMessage;
        Sprite(Child(shipObject, "Shield", 0f, 0f), 2f, 2f);
        var weaponObject = Child(shipObject, "Weapon", 0f, 0f);
        ship.weapon = weaponObject;
        var weapon = weaponObject.AddComponent<Weapon>();
        // Two cannons 0.35 left and right of the weapon's centre, each 0.6 up (MakeCannon).
        weapon.cannons = new[] { MakeCannon(weaponObject, "CannonLeft", -0.35f), MakeCannon(weaponObject, "CannonRight", 0.35f) };
        weapon.standarAmmo = Child(weaponObject, "StandarAmmo", 0f, 0f);
        weapon.standarAmmo.AddComponent<StandarAmmo>().bulletPrefab = PlayerBullet("Bullet", false);
        // Cooldown bar 0.8 below the ship: a 1 x 0.2 sprite with its own Animator.
        weapon.weaponCooldown = Child(weaponObject, "WeaponCooldown", 0f, -0.8f);
        Sprite(weapon.weaponCooldown, 1f, 0.2f);
        Anim(weapon.weaponCooldown, "Idle");

        var scoreEvents = new GameObject("ScoreEventsManager").AddComponent<ScoreEventsManager>();
        // The "+N" panel built in the HUD above is what the score events show.
        scoreEvents.pnlScoreAsteroids = scoreWonObject;

        // Fuel, spawned by the engine's boost event at 50 % and 15 %: stored inactive (the spawner activates it).
        var fuelObject = Host.Prefab("Fuel");
        Sprite(fuelObject, 0.8f, 0.8f);
        Collider(fuelObject, 0.45f);
        fuelObject.AddComponent<Fuel>().audioClip = new AudioClip("FuelPickup");
        Move(fuelObject, 4.5f, 4.5f); // falls in time for the 15 % warning
        fuelObject.AddComponent<AlphaChangeTime>();
        fuelObject.SetActive(false);
        // The event spawner's only spawn object is the inactive fuel prefab.
        Spawner<EventSpawnController>("EventSpawnController", spawners).spawnObjects = new[] { fuelObject };

        var boost = Spawner<BoostSpawnController>("BoostSpawnController", spawners);
        boost.minTimeSpawn = 8f; // the scene's booster rate: one every 8-40 s
        boost.maxTimeSpawn = 20f;
        // A single explosion prefab, shared by the missile booster here and the pirate boss in
        // WaveSystem.
        var explosion = Explosion("Explosion");
        var cadency = Booster<CadencyBoost>("CadencyBoost");
        // Cadency ammo fires ordinary Bullet prefabs; laser ammo below fires LaserBullet prefabs.
        cadency.cadencyAmmo = SpecialAmmo("CadencyAmmo", PlayerBullet("CadencyBullet", false));
        var laser = Booster<LaserBoost>("LaserBoost");
        laser.laserAmmo = SpecialAmmo("LaserAmmo", PlayerBullet("LaserBullet", true));
        var missileItem = Booster<MissileItem>("MissileItem");
        missileItem.missile = Missile(explosion);
        // Five booster prefabs for the booster spawner to choose from.
        boost.items = new List<GameObject>
        {
            cadency.gameObject, laser.gameObject, missileItem.gameObject,
            Booster<Shield>("ShieldBoost").gameObject, Booster<Speed>("SpeedBoost").gameObject
        };

        var dataSpawn = Spawner<ScientificDataSpawnController>("ScientificDataSpawnController", spawners);
        // Unlike the other pickups, the data item is a plain scene object, not made through
        // Host.Prefab.
        dataSpawn.itemObject = new GameObject("ScientificData");
        Sprite(dataSpawn.itemObject, 0.7f, 0.7f);
        Collider(dataSpawn.itemObject, 0.4f);
        Move(dataSpawn.itemObject, 2f, 3f);
        var data = dataSpawn.itemObject.AddComponent<ScientificData>();
        data.audioClip = new AudioClip("DataPickup");
        // The score message object has a Text and a ScoreObtained, made as a prefab through
        // Host.Prefab.
        data.scoreMessage = Host.Prefab("ScoreObtained");
        data.scoreMessage.AddComponent<Text>();
        data.scoreMessage.AddComponent<ScoreObtained>();

        // The level: one wave system (looping) with its four spawners as children, and the boss warning.
        var warning = new GameObject("WarningMessage");
        // Sits at y 4; the wave system below receives it as its warning message.
        warning.transform.position = new Vector3(0f, 4f);
        Sprite(warning, 4f, 1f);
        warning.AddComponent<AlphaChangeTime>();
        var level = Spawner<LevelSpawnController>("LevelSpawnController", spawners);
        level.txtCountWaves = txtCountWaves;
        level.txtTopCountWaves = txtTopCountWaves;
        level.txtCurrentWaves = txtCurrentWaves;
        level.wavesMessagePanel = wavesPanel;
        // The level holds a single wave system, built with its four child spawners by WaveSystem.
        level.items = new List<GameObject> { WaveSystem("WaveSytemManagerSpawn", warning, explosion, spawners) };

        // Its Start starts the level a frame later (GameController.StartLevel), once the spawners have run their own Start.
        var controllerObject = new GameObject("GameController");
        controllerObject.AddComponent<GameController>();
        // Every spawner in the list gets the controller, including those made inside WaveSystem,
        // because they were added to the same list.
        foreach (var spawner in spawners)
        {
            spawner.gameControllerObject = controllerObject;
        }
    }

    /// <summary>
    /// Builds the wave manager and its four child spawners (boss, minions, asteroids, waves),
    /// points each prefab field of the manager at its child object, and returns the manager's
    /// GameObject for the level's item list.
    /// </summary>
    private static GameObject WaveSystem(string name, GameObject warning, GameObject explosion, List<BaseSpawnController> spawners)
    {
        var wave = Spawner<WaveSytemManagerSpawn>(name, spawners);
        wave.warningMessage = warning;

        // Enemy bullets carry DamageItem, which is also how Pilot.Choose spots them as threats;
        // they move at a fixed 6.
        var enemyBullet = Host.Prefab("EnemyBullet");
        Sprite(enemyBullet, 0.2f, 0.4f);
        Collider(enemyBullet, 0.15f);
        enemyBullet.AddComponent<DamageItem>().audioClip = new AudioClip("Hit");
        Move(enemyBullet, 6f, 6f);

        var drone = Host.Prefab("PirateDrone");
        // The drone prefab is tagged "Minion".
        drone.tag = "Minion";
        Sprite(drone, 1f, 1f);
        Collider(drone, 0.5f);
        // The drone fires enemyBullet prefabs; its shooting starts when PirateDrone calls Recharge
        // and StartShooting.
        var droneGun = drone.AddComponent<BaseShootingEnemy>();
        droneGun.type = enemyBullet;
        droneGun.size = 12;
        droneGun.attachedChild = false;
        var pirate = drone.AddComponent<PirateDrone>();
        // Twenty points per drone, against 200 for the boss below.
        pirate.score = 20;
        Anim(drone, "Normal");
        Move(drone, 3f, 3f);

        var boss = Host.Prefab("PirateBoss");
        Sprite(boss, 4f, 2.5f);
        Collider(boss, 1.4f);
        // The boss Animator: "OpenHangar" leads to the OpenHangar state and "CloseHangar" leads
        // back to Normal.
        var bossAnimator = Anim(boss, "Normal", "OpenHangar", "CloseHangar", "DmgOne", "DmgTwo", "DmgTree");
        bossAnimator.transitions["OpenHangar"] = "OpenHangar";
        bossAnimator.transitions["CloseHangar"] = "Normal";
        bossAnimator.stateLengths["OpenHangar"] = 1f; // the drones leave once the hangar is open
        var health = boss.AddComponent<Health>();
        health.material = new Material();
        // Boss health of 30, with an empty list of damage animation states.
        health.totalLife = 30f;
        health.damageAnimation = new List<DamageAnimState>();
        var bossGun = boss.AddComponent<MultiCannonShootingEnemy>();
        bossGun.type = enemyBullet;
        bossGun.size = 24;
        bossGun.burstSize = 4;
        bossGun.attachedChild = false;
        // Two cannon offsets, 1.2 left and right of the boss and 1.1 below its centre.
        bossGun.cannons = new[] { new Vector2(-1.2f, -1.1f), new Vector2(1.2f, -1.1f) };
        var pirateBoss = boss.AddComponent<PirateBoss>();
        pirateBoss.score = 200;
        Move(boss, 2f, 2f);
        // Boss end position (0, 6), four units below the camera's top edge.
        pirateBoss.endPosition = new Vector2(0f, 6f);
        // The boss launches the same drone prefab that the minions spawner uses.
        pirateBoss.droneType = drone;
        pirateBoss.explosionPrefab = explosion;
        pirateBoss.bossDroneHatchAudio = new AudioClip("DroneHatch");

        var bossSpawn = Spawner<BossSpawnController>("BossSpawnController", spawners, wave.gameObject);
        bossSpawn.bossPrefab = boss;
        bossSpawn.bossMusic = new AudioClip("BossMusic");
        wave.bossSpawnControllerPrefab = bossSpawn.gameObject;

        var minions = Spawner<MinionsSpawnController>("MinionsSpawnController", spawners, wave.gameObject);
        minions.items = new List<GameObject> { drone };
        wave.minionsSpawnControllerPrefab = minions.gameObject;

        // Both asteroid kinds, shared by the asteroid and wave spawners: the big one (1.1, 10
        // points, probability 60) and the small one (0.7, 5 points, probability 40).
        var asteroidTypes = new List<GameObject>
        {
            Asteroid<Asteroid>("Asteroid", 1.1f, 10, 60f), Asteroid<AsteroidB>("AsteroidB", 0.7f, 5, 40f)
        };
        var asteroids = Spawner<AsteroidsSpawnController>("AsteroidsSpawnController", spawners, wave.gameObject);
        asteroids.items = asteroidTypes;
        // The scene's pools, never used up by a ship that doesn't fire: the slowest asteroid (2 units/s) takes
        // 10.6 s to cross the 20-unit-high camera, so one every 0.4 s (the fastest rate) puts up to 27 of one kind
        // on screen; a wave is 8 and the next starts 10.8 s later at the soonest, so two waves' worth, 16.
        asteroids.quantityPerItem = 27;
        wave.asteroidsSpawnControllerPrefab = asteroids.gameObject;

        var waves = Spawner<WaveSpawnController>("WaveSpawnController", spawners, wave.gameObject);
        waves.items = asteroidTypes;
        waves.quantityPerItem = 16;
        wave.waveSpawnControllerPrefab = waves.gameObject;
        return wave.gameObject;
    }

    /// <summary>
    /// With no parent the spawner gets its own root object; with a parent it becomes a child at the
    /// parent's local origin. Either way it is added to the list.
    /// </summary>
    private static T Spawner<T>(string name, List<BaseSpawnController> spawners, GameObject parent = null) where T : BaseSpawnController
    {
        var spawnerObject = parent == null ? new GameObject(name) : Child(parent, name, 0f, 0f);
        var spawner = spawnerObject.AddComponent<T>();
        spawners.Add(spawner);
        return spawner;
    }

    /// <summary>
    /// Collider radius is 0.45 of the sprite size: 0.495 for the 1.1 asteroid, 0.315 for the 0.7
    /// one. Speed is drawn from 2 to 4.
    /// </summary>
    private static GameObject Asteroid<T>(string name, float size, int score, float probability) where T : Asteroid
    {
        var prefab = Host.Prefab(name);
        Sprite(prefab, size, size);
        Collider(prefab, size * 0.45f);
        var asteroid = prefab.AddComponent<T>();
        // The prefab name doubles as its identity name for the probability spawn.
        asteroid.identityName = name;
        asteroid.probability = probability;
        asteroid.score = score;
        Anim(prefab, "IDLE");
        Move(prefab, 2f, 4f);
        prefab.AddComponent<DamageItem>().audioClip = new AudioClip("Crash"); // its parent Asteroid dies on the ship
        return prefab;
    }

    /// <summary>
    /// Booster prefabs share their size (0.8), collider (0.45), speed range (2.5 to 3.5) and pickup
    /// sound; callers set the type-specific fields.
    /// </summary>
    private static T Booster<T>(string name) where T : ItemBase
    {
        var prefab = Host.Prefab(name);
        Sprite(prefab, 0.8f, 0.8f);
        Collider(prefab, 0.45f);
        Move(prefab, 2.5f, 3.5f);
        var booster = prefab.AddComponent<T>();
        booster.audioClip = new AudioClip("PowerUp");
        return booster;
    }

    /// <summary>
    /// Special ammo has no sprite or mover, only the ammo component and an Animator with default
    /// state "OverPower", stored as its cannonAnimator.
    /// </summary>
    private static GameObject SpecialAmmo(string name, GameObject bullet)
    {
        var prefab = Host.Prefab(name);
        var ammo = prefab.AddComponent<SpecialAmmoBase>();
        ammo.bulletPrefab = bullet;
        ammo.cannonAnimator = Anim(prefab, "OverPower");
        return prefab;
    }

    /// <summary>
    /// `laser` picks LaserBullet or Bullet; either way the bullet flies straight up at a fixed 14.
    /// </summary>
    private static GameObject PlayerBullet(string name, bool laser)
    {
        var prefab = Host.Prefab(name);
        Sprite(prefab, 0.15f, 0.4f);
        Collider(prefab, 0.2f);
        if (laser)
        {
            prefab.AddComponent<LaserBullet>();
        }
        else
        {
            prefab.AddComponent<Bullet>();
        }
        // Player bullets set their axis to up here, since unlike falling items they travel away
        // from the ship.
        Move(prefab, 14f, 14f).axisMove = Vector3.up;
        return prefab;
    }

    /// <summary>
    /// Upward TargetMove at 9, an Animator with default state "Idle" and an "EngineOn" parameter,
    /// and the shared explosion prefab.
    /// </summary>
    private static GameObject Missile(GameObject explosion)
    {
        var prefab = Host.Prefab("StandarTargetMissile");
        Sprite(prefab, 0.25f, 0.6f);
        Collider(prefab, 0.25f);
        Anim(prefab, "Idle", "EngineOn");
        var move = prefab.AddComponent<TargetMove>();
        move.axisMove = Vector3.up;
        move.speed = 9f;
        var missile = prefab.AddComponent<StandarTargetMissile>();
        missile.explosionPrefab = explosion;
        missile.audioClip = new AudioClip("MissileLaunch");
        return prefab;
    }

    // ExplosionEvent calls StartFade once the explosion is shown (its Start), standing for the animation's event.
    private static GameObject Explosion(string name)
    {
        var prefab = Host.Prefab(name);
        Sprite(prefab, 2f, 2f);
        // The fade is set to destroy the explosion object when it ends.
        prefab.AddComponent<AlphaFadeSprite>().destroy = true;
        // Added after AlphaFadeSprite, so ExplosionEvent's Start finds the fade on the same
        // object.
        prefab.AddComponent<ExplosionEvent>();
        return prefab;
    }

    private static GameObject Background<T>(string name, float size, float speed) where T : MoveItem
    {
        var prefab = Host.Prefab(name);
        Sprite(prefab, size, size);
        var move = prefab.AddComponent<T>();
        // Speed, minimum and maximum are all equal, so a background item keeps one fixed speed.
        move.speed = move.minSpeed = move.maxSpeed = speed;
        return prefab;
    }

    private static GameObject MakeCannon(GameObject weapon, string name, float x)
    {
        // The cannon sits at (x, 0.6) under the weapon; its over-power sprite is a child, inactive
        // until shown.
        var cannonObject = Child(weapon, name, x, 0.6f);
        var overPower = Child(cannonObject, "CannonOverPower", 0f, 0f);
        Sprite(overPower, 0.3f, 0.3f);
        Anim(overPower, "Idle");
        overPower.SetActive(false);
        cannonObject.AddComponent<Cannon>().cannonOverPower = overPower;
        return cannonObject;
    }

    private static GameObject Child(GameObject parent, string name, float x, float y)
    {
        var child = new GameObject(name);
        // Parenting comes first, so the local position below is an offset from the parent.
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = new Vector3(x, y);
        return child;
    }

    private static Text Label(GameObject parent, string name, string text, float x, float y)
    {
        var label = Child(parent, name, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static SpriteRenderer Sprite(GameObject target, float width, float height)
    {
        var sprite = target.AddComponent<SpriteRenderer>();
        // The size sets the sprite's width and height in world units.
        sprite.size = new Vector2(width, height);
        return sprite;
    }

    private static void Collider(GameObject target, float radius)
    {
        target.AddComponent<CircleCollider2D>().radius = radius;
    }

    private static MoveItem Move(GameObject target, float minSpeed, float maxSpeed)
    {
        var move = target.AddComponent<MoveItem>();
        move.minSpeed = minSpeed;
        move.maxSpeed = maxSpeed;
        // Speed starts at the minimum of the range.
        move.speed = minSpeed;
        return move;
    }

    private static Animator Anim(GameObject target, string defaultState, params string[] parameters)
    {
        var animator = target.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController();
        animator.defaultState = defaultState;
        // Each name becomes an AnimatorControllerParameter with only its name set.
        animator.parameters = parameters.Select(name => new AnimatorControllerParameter { name = name }).ToArray();
        return animator;
    }
}

/// <summary>Stands for the explosion animation's event: it starts the sprite's fade (and destroy) once shown.</summary>
public class ExplosionEvent : MonoBehaviour
{
    private void Start()
    {
        // Needs an AlphaFadeSprite on the same object; Explosion adds it first.
        GetComponent<AlphaFadeSprite>().StartFade();
    }
}
