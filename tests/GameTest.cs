// The base of every test: a fresh engine, its own PlayerPrefs file, a seeded Random, the host's scenes;
// at the end no exception thrown by the game's code (the stand-in logs them, as Unity does).
global using System;
global using System.Collections.Generic;
global using System.Linq;
global using Assets.Scripts;
global using Assets.Scripts.GameScripts;
global using Assets.Scripts.GameScripts.GoogleServices;
global using Assets.Scripts.GameScripts.Scores;
global using Assets.Scripts.GameScripts.SpawnScripts;
global using Assets.Scripts.GameScripts.SpawnScripts.Enemies;
global using Assets.Scripts.GameScripts.SpawnScripts.Probability;
global using Assets.Scripts.ItemsScripts;
global using Assets.Scripts.ItemsScripts.Background;
global using Assets.Scripts.ItemsScripts.Boosters;
global using Assets.Scripts.ItemsScripts.Damage;
global using Assets.Scripts.ItemsScripts.Damage.Enemies;
global using Assets.Scripts.ItemsScripts.Damage.Enemies.Pirates;
global using Assets.Scripts.MainCharacter.Components.Weapons;
global using Assets.Scripts.MainCharacter.Components.Weapons.Ammunition;
global using Assets.Scripts.MainCharacter.Components.Weapons.Ammunition.Missiles;
global using Assets.Scripts.MainCharacter.Components.Weapons.Cannons;
global using Assets.Scripts.MainCharacter.Components.Weapons.MissilesRacks;
global using Assets.Scripts.Tools;
global using Assets.Scripts.UI;
global using UnityEngine;
global using UnityEngine.Purchasing;
global using UnityEngine.SceneManagement;
global using UnityEngine.UI;
global using Xunit;
global using Object = UnityEngine.Object;
global using ShieldBooster = Assets.Scripts.ItemsScripts.Boosters.Shield;
using System.IO;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests share the engine's static state, so the assembly runs them one at a time.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const float Frame = Scenes.FrameTime;
    /// <summary>
    /// One prefs file per process, so that separate test runs don't read each other's saves.
    /// </summary>
    protected static readonly string Prefs = Path.Combine(Path.GetTempPath(), $"space-tests-{Environment.ProcessId}.prefs");
    /// <summary>
    /// A touch on the left fires the standard guns; a touch on the right fires the special ammo or
    /// the missile rack.
    /// </summary>
    protected static readonly Vector2 Left = new Vector2(270, 960), Right = new Vector2(810, 960);

    protected GameTest()
    {
        Host.Reset();
        PlayerPrefs.path = Prefs;
        // Emptied after pointing at this file, so each test starts with no saved records or mute
        // setting.
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        MainMenuController.startGame = true; // as after Play_Click: the planet of the intro moves
        StoreManager.noAds = UnityPurchasing.testApprovesNextPurchase = false;
        GooglePlayGames.PlayGamesPlatform.Instance.unlocked.Clear();
    }

    public void Dispose()
    {
        // Read before the reset, and asserted last, so a failure still leaves the engine and prefs
        // cleared.
        int thrown = Host.exceptions;
        Host.Reset();
        PlayerPrefs.DeleteAll(); // and its file
        Assert.Equal(0, thrown);
    }

    protected static T Find<T>() => Object.FindObjectOfType<T>();
    protected static T[] All<T>() => Object.FindObjectsOfType<T>();
    protected static UserMainShip Ship => Find<UserMainShip>();
    protected static Vector3 ShipAt => Ship.transform.position;
    protected static Vector3 Above(float y) => ShipAt + new Vector3(0, y);
    protected static Weapon Gun => Ship.weapon.GetComponent<Weapon>();
    protected static bool Over => CurrentGameStatus.Instance.gameState == GameStates.GameOver;
    protected static float Run(float seconds, Func<bool> until = null) => Scenes.Run(seconds, until);

    /// <summary>Loads HomeLand; `before` sets inspector values before the first Start; then gives the ship
    /// shield power (as a Shield booster does), so that stray asteroids don't end the game.</summary>
    protected static UserMainShip Play(float shield = 1000f, Action before = null)
    {
        SceneManager.LoadScene(Scenes.HomeLand);
        before?.Invoke();
        // One frame lets the scene's Start methods run before the shield power is set.
        Host.Step(Frame);
        Ship.Shield.SetShieldPower(shield);
        return Ship;
    }

    /// <summary>Boosters of these kinds only (the pools are made at Awake), one every 1-2 s.</summary>
    protected static void Boosters(params Type[] kinds)
    {
        var boost = Find<BoostSpawnController>();
        // Keeps only the items carrying a component of one of the given kinds.
        boost.items = boost.items.FindAll(i => kinds.Any(k => i.GetComponent(k) != null));
        boost.minTimeSpawn = boost.maxTimeSpawn = 1f;
    }

    protected static WaveSytemManagerSpawn QuickBoss()
    {
        var wave = Find<WaveSytemManagerSpawn>();
        wave.waveDuration = 1f;
        // Short wave and warning times bring the boss within a few seconds.
        wave.waveBossChecketTime = wave.alertMessageDuration = 0.5f;
        return wave;
    }

    /// <summary>Waits for an active T (that `match`es), puts it at `where` and steps a frame: the engine's trigger pass.</summary>
    protected static T Touching<T>(Vector3 where, Func<T, bool> match = null) where T : Component
    {
        T item = null;
        // Waits up to 10 s. Array.Find gives the first match or null, and the assertion below
        // catches the null.
        Run(10, () => (item = Array.Find(All<T>(), t => match == null || match(t))) != null);
        Assert.NotNull(item);
        item.transform.position = where;
        Host.Step(Frame);
        return item;
    }

    protected static GameObject BulletPrefab => Ship.weapon.GetComponentInChildren<StandarAmmo>().bulletPrefab;
}
