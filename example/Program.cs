// The start: plays the engine's part. Loads the menu, presses Play, steps the frames and lets the
// pilot play HomeLand until the game is over (or --seconds of play), printing what the game shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.GameScripts;
using Assets.Scripts.GameScripts.GoogleServices;
using Assets.Scripts.GameScripts.Scores;
using Assets.Scripts.GameScripts.SpawnScripts;
using Assets.Scripts.ItemsScripts.Damage.Enemies;
using Assets.Scripts.MainCharacter.Components.Weapons;
using Assets.Scripts.MainCharacter.Components.Weapons.Ammunition;
using Assets.Scripts.MainCharacter.Components.Weapons.Cannons;
using Assets.Scripts.MainCharacter.Components.Weapons.MissilesRacks;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class Program
{
    /// <summary>
    /// Returns 1 if HomeLand never loads, and 0 after a run that ends by time or by the watcher.
    /// </summary>
    public static int Main(string[] args)
    {
        float seconds = 600f;
        int seed = 1;
        // The `i + 1` bound makes sure a value follows each flag, so a trailing flag with no value
        // is ignored. Unknown words are skipped one at a time. For example, "--seconds 90 --seed
        // 7" gives 90 s and seed 7. A value that is not a number makes Parse throw.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--seconds")
            {
                seconds = float.Parse(args[++i], CultureInfo.InvariantCulture);
            }
            else if (args[i] == "--seed")
            {
                seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
            }
        }

        // Unity's random and the pilot's own generator both start from this seed.
        Random.InitState(seed);
        Scenes.Register();
        string loaded = null;
        // The handler is added before the first LoadScene so that the menu's load is seen too.
        // `loaded` keeps the name of the latest scene and is read by the wait at HomeLand below.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            loaded = scene.name;
            Log($"scene \"{scene.name}\" loaded");
        };

        SceneManager.LoadScene(Scenes.Menu);
        Log($"saved: high score {GameData.HighScore}, top waves {GameData.TopWaves}, seed {seed}, {seconds:0} s of play at most");
        // The menu and store are found right after the menu scene loads, before any frame runs.
        var menu = Object.FindObjectOfType<MainMenuController>();
        var store = Object.FindObjectOfType<StoreManager>();
        Scenes.Run(0.5f);
        store.OnRemoveAdds();
        Log($"menu: music {(menu.GetComponent<AudioSource>().isPlaying ? "playing" : "paused")}, mute {menu.muteMusic.isOn}; "
            + $"\"no ads\" pressed: noAds {StoreManager.noAds}, button {(store.btnNoAds.activeSelf ? "shown" : "hidden")}");

        // Pressing Play starts the menu's fade. The first wait ends when the canvas alpha reaches
        // 0, or after 5 s. The second waits up to 30 s for the sceneLoaded handler to report
        // HomeLand.
        menu.Play_Click();
        var group = menu.canvasMainUI.GetComponent<CanvasGroup>();
        Scenes.Run(5f, () => group.alpha <= 0f);
        Log($"menu faded out: alpha {group.alpha:0.##}, interactable {group.interactable}");
        Scenes.Run(30f, () => loaded == Scenes.HomeLand);
        // The wait can end by time, so the scene name is checked again here.
        if (loaded != Scenes.HomeLand)
        {
            Log("HomeLand was not loaded");
            return 1;
        }

        // The watcher is built only now because its constructor looks up the ship, planet, level
        // and score objects in the loaded scene and uses them at once.
        var watcher = new Watcher();
        var pilot = new Pilot(seed);
        float start = Time.time;
        // Each pass runs in this order: the pilot decides, one frame is stepped, and the watcher
        // looks at that frame's result. The limit counts game time from entering HomeLand. With
        // 600 s and a start at 3.2 s, the loop stops once Time.time reaches 603.2, or earlier if
        // the game is finished.
        while (Time.time - start < seconds && !watcher.Finished)
        {
            pilot.Fly();
            Host.Step(Scenes.FrameTime);
            watcher.Look();
        }
        watcher.Report();
        PlayerPrefs.Save(); // as the engine does when the application quits
        return 0;
    }

    public static void Log(string line)
    {
        // Time.time is padded to six characters with one decimal, so 12.345 prints as "[  12.3s]".
        Console.WriteLine($"[{Time.time,6:0.0}s] {line}");
    }
}

/// <summary>Watches the game's own objects each frame and prints the changes.</summary>
public class Watcher
{
    /// <summary>
    /// These references are found once, when the watcher is built, and are reused every frame.
    /// </summary>
    private readonly UserMainShip ship;
    private readonly Weapon weapon;
    private readonly Planet planet;
    private readonly LevelSpawnController level;
    private readonly WaveSytemManagerSpawn wave;
    private readonly WaveSpawnController asteroidWaves;
    private readonly ScoreEventsManager scoreEvents;
    /// <summary>
    /// Counts how many times each event kind has occurred, for the thinning in Often.
    /// </summary>
    private readonly Dictionary<string, int> seen = new Dictionary<string, int>();
    /// <summary>
    /// Each flag holds the last value seen for its condition, so Changed can report a message only
    /// when the value flips.
    /// </summary>
    private bool planetStopped, travelling, warning, fuelWarning, minions, panel, speed, over, overPanel;
    /// <summary>
    /// `data`, `enemies` and `asteroids` start as the saved GameData counters, so reports are
    /// relative to this run. `waves` holds the last completed wave count. `bossStages` is a bitmask
    /// of the stages already reported for the current boss.
    /// </summary>
    private int waves, data, enemies, asteroids, wavesStarted, bossStages;
    /// <summary>
    /// `shield` is the shield power at the last look. `overTime` is the time the game-over state
    /// was seen, which starts the 20 s fallback in Finished.
    /// </summary>
    private float shield, overTime;
    private GameObject special;
    private BossBase boss;
    private WeaponStatus specialStatus, rackStatus;
    private SpawnPositionPositions asteroidWaveSide;

    /// <summary>Game over, and the panel has counted the score (or 20 s have passed).</summary>
    public bool Finished => over && (overPanel || Time.time - overTime > 20f);

    public Watcher()
    {
        ship = Object.FindObjectOfType<UserMainShip>();
        weapon = ship.weapon.GetComponent<Weapon>();
        planet = Object.FindObjectOfType<Planet>();
        level = Object.FindObjectOfType<LevelSpawnController>();
        wave = level.items[0].GetComponent<WaveSytemManagerSpawn>();
        asteroidWaves = wave.gameObject.GetComponentInChildren<WaveSpawnController>();
        // The current side is saved so that a later change of side can be read as the end of a
        // wave.
        asteroidWaveSide = asteroidWaves.wavePosition;
        scoreEvents = Object.FindObjectOfType<ScoreEventsManager>();
        data = GameData.ScientificData;
        enemies = GameData.EnemyData;
        asteroids = GameData.AsteroidsDestroyed;
        // The counter is incremented before it is printed, so the first event prints "wave 1
        // starts".
        LevelSpawnController.StartLevelEvent += (sender, e) => Often("wave", $"wave {++wavesStarted} starts");
    }

    public void Look()
    {
        // Changed runs first, so the flag is updated every frame. The `&&` then limits the message
        // to the flip to true; a flip back to false only updates the flag.
        if (Changed(ref planetStopped, planet.speed == 0f || planet.starEngine) && planetStopped)
        {
            Program.Log($"intro: the planet stops at y {planet.transform.position.y:0.0}");
        }
        if (Changed(ref travelling, ship.animator.GetBool("IdleToTavel")) && travelling)
        {
            Program.Log("intro: the ship goes to its travel animation, the planet moves on");
        }
        // Both flips are reported here: showing the warning, and hiding it once fuel is picked up.
        if (Changed(ref fuelWarning, ship.fuelMessage.activeSelf))
        {
            var fuel = Object.FindObjectOfType<Fuel>();
            if (fuelWarning)
            {
                Often("fuel", fuel == null ? "fuel warning shown" : $"fuel warning shown, a Fuel item falls at x {fuel.transform.position.x:0.0}");
            }
            else
            {
                Often("refill", "Fuel picked up: tank refilled, warning hidden");
            }
        }
        if (Changed(ref warning, wave.warningMessage.activeSelf) && warning)
        {
            Often("warning", "warning message blinks: the boss is coming");
        }
        if (Changed(ref minions, GameObject.FindGameObjectsWithTag("Minion").Length > 0) && minions)
        {
            Often("minions", "minions come in from the side, shooting");
        }
        // The controller changes side after a wave, so the saved side is the one the finished wave
        // came from. For example, saved Left and now Right prints "from the left", then Right is
        // saved.
        if (asteroidWaves.wavePosition != asteroidWaveSide) // turned after a wave
        {
            Often("asteroid wave", $"asteroid wave of {asteroidWaves.waveSize} from the {asteroidWaveSide.ToString().ToLower()}");
            asteroidWaveSide = asteroidWaves.wavePosition;
        }
        LookAtBoss();
        // Integer division reports each crossing of a multiple of ten. For example, going from 19
        // to 20 compares 1 with 2 and prints, while going from 21 to 22 does not. The count is
        // then stored for the next frame.
        if (GameData.EnemyData / 10 != enemies / 10)
        {
            Often("enemies", $"enemies destroyed: {GameData.EnemyData}");
        }
        enemies = GameData.EnemyData;
        if (GameData.ScientificData != data)
        {
            data = GameData.ScientificData;
            Often("data", $"scientific data picked up: score {GameController.score:0} (data collected: {data})");
        }
        LookAtWeapon();
        // A missing shield counts as power 0. A rise from the last look is read as a pickup and a
        // drop as a hit.
        float power = ship.Shield == null ? 0f : ship.Shield.CurrentPower;
        if (power > shield)
        {
            Often("shield", $"Shield booster picked up: shield power {power:0}");
        }
        else if (power < shield)
        {
            Often("hit", $"hit: the shield takes it, power {power:0}");
        }
        shield = power;
        if (Changed(ref speed, (CurrentGameStatus.Instance.gameBoosterState & GameBoosterStates.Speed) != 0))
        {
            float gameSpeed = CurrentGameStatus.Instance.currentSpeedGame;
            // Starting and ending the boost use different kinds, so each is counted apart in
            // Often.
            Often(speed ? "speed" : "speed over", speed ? $"Speed booster picked up: game speed {gameSpeed:0.0}" : $"speed boost over: game speed {gameSpeed:0.0}");
        }
        // The panel is reported when it hides, reading the text it last showed.
        if (Changed(ref panel, scoreEvents.pnlScoreAsteroids.activeSelf) && !panel)
        {
            var text = scoreEvents.pnlScoreAsteroids.GetComponent<ScoreWonPanel>().txtScore.text;
            Often("score", $"score panel \"{text}\": score {GameController.score:0} ({GameData.AsteroidsDestroyed - asteroids} asteroids shot)");
        }
        if (Changed(ref over, CurrentGameStatus.Instance.gameState == GameStates.GameOver) && over)
        {
            // The ending is told by whether the achievement id is among the unlocked ones. The
            // animation is the name of the first bool parameter that is true, or null when none
            // is.
            bool noFuel = GooglePlayGames.PlayGamesPlatform.Instance.unlocked.Contains(GPGSIds.achievement_no_more_energy);
            string animation = ship.animator.parameters.Select(p => p.name).FirstOrDefault(ship.animator.GetBool);
            overTime = Time.time;
            Program.Log($"GAME OVER: {(noFuel ? "out of fuel" : "hit with no shield left")}, ship animator: {animation}");
        }
        // Reaching InCountHighScore means the panel has finished counting the score, which
        // Finished waits for.
        if (Changed(ref overPanel, Scenes.GameOverPanel.gameOverStatus == GameOverPanelStatus.InCountHighScore) && overPanel)
        {
            LogGameOverPanel("counted");
        }
    }

    private void LookAtBoss()
    {
        var current = Object.FindObjectOfType<BossBase>();
        // A boss that was not there at the last look is new, so its stage bits start over.
        if (current != null && boss == null)
        {
            Often("boss", $"boss {current.name} comes down with {current.GetComponent<Health>().currentLife:0} life, boss music on");
            bossStages = 0;
        }
        // The null check treats a destroyed boss like null, as the Unity-style `==` does.
        boss = current;
        if (boss != null)
        {
            // Bit i marks stage i as reported, so each stage prints once per boss. After the
            // hangar and the first damage stage, for example, bossStages is binary 11, which is 3.
            string[] stages = { "OpenHangar", "DmgOne", "DmgTwo", "DmgTree" };
            for (int i = 0; i < stages.Length; i++)
            {
                if ((bossStages & (1 << i)) == 0 && boss.animator.GetBool(stages[i]))
                {
                    bossStages |= 1 << i;
                    Often(stages[i], i == 0 ? "boss opens its hangar and launches drones"
                        : $"boss damaged ({stages[i]}): life {boss.GetComponent<Health>().currentLife:0}");
                }
            }
        }
        // A change in the completed wave count is taken as the boss having been destroyed.
        if (LevelSpawnController.completedWaves != waves)
        {
            waves = LevelSpawnController.completedWaves;
            Program.Log($"boss destroyed: waves panel shows {level.txtCurrentWaves.text}, top waves saved {GameData.TopWaves}");
        }
    }

    private void LookAtWeapon()
    {
        // Through the overloaded `==`, a destroyed ammo object counts as null, so `current`
        // becomes a real null. ReferenceEquals can then see the change from the old reference.
        var current = weapon.specialAmmo == null ? null : weapon.specialAmmo; // destroyed: null
        if (!ReferenceEquals(current, special))
        {
            if (current != null)
            {
                bool overPower = weapon.cannons[0].GetComponent<Cannon>().cannonOverPower.activeSelf;
                Often(current.name, $"special ammo picked up: {current.name}, cannons over-powered {overPower}");
            }
            else
            {
                Often("used", "special ammo used up: back to standard fire");
            }
            special = current;
            // The status is reset so that the new ammo's first shot is reported.
            specialStatus = WeaponStatus.Normal;
        }
        if (special != null)
        {
            var status = special.GetComponent<SpecialAmmoBase>().weaponStatus;
            // Only the switch into OnFire prints; staying in OnFire does not print again.
            if (status != specialStatus && status == WeaponStatus.OnFire)
            {
                Often("burst", "special burst fired");
            }
            specialStatus = status;
        }
        var rack = weapon.missileRack == null ? null : weapon.missileRack.GetComponent<StandarMissileRack>();
        // rackStatus starts as Normal, the enum's first value, so a rack that begins unarmed
        // causes no message.
        if (rack != null && rack.status != rackStatus)
        {
            rackStatus = rack.status;
            if (rackStatus == WeaponStatus.Armed)
            {
                Often("rack", $"MissileItem picked up: rack armed with {rack.missiles.Count} missiles");
            }
            else if (rackStatus == WeaponStatus.OnFire)
            {
                Often("launch", $"missiles launched at {Object.FindObjectsOfType<BaseShootingEnemy>().Length} shooting enemies");
            }
        }
    }

    private void LogGameOverPanel(string when)
    {
        var panel = Scenes.GameOverPanel;
        Program.Log($"game over panel ({when}): score {panel.txtGameScoreValue.text}, record {panel.txtLastHighScoreValue.text}, "
            + $"new record image {(panel.imgHighScore.gameObject.activeSelf ? "shown" : "hidden")}, "
            + $"waves {level.txtCountWaves.text} / top {level.txtTopCountWaves.text}");
    }

    public void Report()
    {
        // When the run ended by time before the panel finished counting, the panel is logged in
        // whatever state it is in.
        if (over && !overPanel)
        {
            LogGameOverPanel("still counting");
        }
        bool unlocked = GooglePlayGames.PlayGamesPlatform.Instance.unlocked.Contains(GPGSIds.achievement_no_more_energy);
        Program.Log($"end: score {GameController.score:0}, waves {LevelSpawnController.completedWaves}, game {(over ? "over" : "still running")}");
        Program.Log($"GameData: high score {GameData.HighScore}, top waves {GameData.TopWaves}, asteroids destroyed {GameData.AsteroidsDestroyed}, "
            + $"enemies destroyed {GameData.EnemyData}, scientific data {GameData.ScientificData}");
        Program.Log($"achievement \"no more energy\": {(unlocked ? "unlocked" : "locked")}");
    }

    // A repeated event is printed the first two times, then every tenth time.
    private void Often(string kind, string line)
    {
        // TryGetValue leaves the count at 0 for a new kind. Counts 1 and 2 print plainly, 3 to 9
        // print nothing, and 10, 20 and so on print with "(#10)" and the like.
        seen.TryGetValue(kind, out int count);
        seen[kind] = ++count;
        if (count <= 2 || count % 10 == 0)
        {
            Program.Log(count <= 2 ? line : $"{line} (#{count})");
        }
    }

    private static bool Changed(ref bool field, bool value)
    {
        // Stores the new value and returns whether it differs from the old one.
        bool changed = field != value;
        field = value;
        return changed;
    }
}
