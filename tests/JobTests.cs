// One test a job of the game: the player's path through the game's own code, as the host plays it.
public class JobTests : GameTest
{
    /// <summary>
    /// Reads the short name hash of layer 0's current state, so tests can compare it with
    /// Animator.StringToHash of a state name or with hash constants such as
    /// Weapon.weaponOverloadHash.
    /// </summary>
    private static int State(Animator animator) => animator.GetCurrentAnimatorStateInfo(0).shortNameHash;

    [Fact]
    public void PlayClick_FadesMenu_LoadsHomeLand()
    {
        SceneManager.LoadScene(Scenes.Menu);
        var menu = Find<MainMenuController>();
        var group = menu.canvasMainUI.GetComponent<CanvasGroup>();
        menu.Play_Click();
        // After 1.5 s the menu canvas group must be fully faded and no longer interactive, while
        // HomeLand is not loaded yet, since no ship exists at that point.
        Run(1.5f);
        Assert.True(group.alpha <= 0f && !group.interactable);
        Assert.Null(Ship);
        // Polls for up to 6 s until the ship appears; the menu controller being gone afterwards
        // shows HomeLand replaced the menu scene rather than being added to it.
        Run(6f, () => Ship != null);
        Assert.NotNull(Ship);
        Assert.Null(Find<MainMenuController>());
    }

    [Fact]
    public void Mute_SavedPausesResumes_ReadBackByAwake_GameMusicSilent()
    {
        SceneManager.LoadScene(Scenes.Menu);
        var menu = Find<MainMenuController>();
        var music = menu.GetComponent<AudioSource>();
        // Setting the toggle must stop and restart the menu music at once: no frame is stepped
        // between each change and its check.
        menu.muteMusic.isOn = true;
        Assert.False(music.isPlaying);
        menu.muteMusic.isOn = false;
        Assert.True(music.isPlaying);
        menu.muteMusic.isOn = true;
        PlayerPrefs.path = Prefs; // the next start reads the saved file
        SceneManager.LoadScene(Scenes.Menu);
        // The reloaded menu must restore the toggle as on and keep its music silent, and the game
        // scene's music must stay silent as well.
        Assert.True(Find<MainMenuController>().muteMusic.isOn);
        Assert.False(Find<MainMenuController>().GetComponent<AudioSource>().isPlaying);
        Play();
        Assert.False(Find<GameMusicController>().GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void Intro_PlanetStops_ShipTravels_PlanetMovesOn()
    {
        var ship = Play();
        var planet = Find<Planet>();
        // Waits for the planet to halt; it must end between stopOnY and 0.1 units below it, so it
        // stops on that line or just past it.
        Run(10f, () => planet.speed == 0f);
        Assert.InRange(planet.transform.position.y, planet.stopOnY - 0.1f, planet.stopOnY);
        // The travel start is checked on both sides of waitToStart: 0.1 s before it IdleToTavel is
        // still false, and 0.1 s after it the ship is in its travel state.
        Run(planet.waitToStart - 0.1f);
        Assert.False(ship.animator.GetBool("IdleToTavel"));
        Run(0.2f);
        Assert.Equal(Animator.StringToHash("AtlasCharacter_Travel"), State(ship.animator));
        Run(1f);
        // One second later the planet must have moved on, more than one unit below where it
        // stopped.
        Assert.True(planet.transform.position.y < planet.stopOnY - 1f);
    }

    [Fact]
    public void Tilt_MovesShip_ClampedInsideScreen()
    {
        var ship = Play();
        // edge is the largest x the ship's centre can reach: the camera's right limit minus half
        // the sprite's width.
        float edge = CurrentGameStatus.Instance.MainCameraLimits.MaxX - ship.GetComponent<SpriteRenderer>().bounds.extents.x;
        Host.tilt = 0.3f;
        Run(0.1f);
        // A tilt of 0.3 held for 0.1 s must move the ship to an x between 0.1 and 1.
        Assert.InRange(ship.transform.position.x, 0.1f, 1f);
        Host.tilt = 1f;
        Run(1f);
        float right = ship.transform.position.x;
        Run(0.5f);
        // After a second at full tilt the ship must be pinned: half a second more leaves x
        // unchanged, and that x lies between 4 and edge.
        Assert.Equal(right, ship.transform.position.x);
        Assert.InRange(right, 4f, edge);
        Host.tilt = -1f;
        Run(1.5f);
        // Full tilt the other way for 1.5 s must bring it exactly to -right, so the clamp is the
        // same on both sides of x = 0.
        Assert.Equal(-right, ship.transform.position.x);
    }

    [Fact]
    public void Fuel_WarningAndItem_PickupRefills_EmptyEndsGame()
    {
        // Fuel is set before the first Start, so the ship begins with 20 and the low-fuel warning
        // comes within the 20 s waited.
        var ship = Play(before: () => Ship.fuel = 20f);
        Run(20f, () => ship.fuelMessage.activeSelf);
        var fuel = Find<Fuel>();
        Assert.NotNull(fuel);
        // Putting the fuel item on the ship lets the next frames' trigger pass register the
        // pickup.
        fuel.transform.position = ShipAt;
        Run(1f); // refilled: no new warning at once
        Assert.False(ship.fuelMessage.activeSelf);
        var items = new HashSet<Fuel>();
        // The set counts each fuel item once, however many frames it stays on screen, until the
        // game ends.
        Run(30f, () => { items.UnionWith(All<Fuel>()); return Over; });
        Assert.True(Over);
        Assert.True(items.Count >= 2); // at 50 % and at 15 %
        // Running dry must unlock the no-more-energy achievement and set TravelToIdle on the
        // ship's animator.
        Assert.Contains(GPGSIds.achievement_no_more_energy, GooglePlayGames.PlayGamesPlatform.Instance.unlocked);
        Assert.True(ship.animator.GetBool("TravelToIdle"));
    }

    [Fact]
    public void LeftTouch_BurstFromBothCannons_KillsAsteroid()
    {
        Play();
        var cooldown = Gun.weaponCooldown.GetComponent<Animator>();
        // The asteroid is placed 3 units above the ship, in the line of fire, before the left
        // touch.
        var rock = Touching<Asteroid>(Above(3f));
        Host.Touch(Left);
        Host.Step(Frame);
        // A single frame after the touch, the cooldown animator must already be in its overload
        // state.
        Assert.Equal(Weapon.weaponOverloadHash, State(cooldown));
        Run(0.5f);
        Assert.True(rock.isDead);
        // The kill is counted once and the asteroid's score goes into the score pool.
        Assert.Equal(1, GameData.AsteroidsDestroyed);
        Assert.Equal(rock.score, ScoreEventsManager.Instance.currentPool);
        // Two distinct bullet x positions show that both cannons fired.
        Assert.Equal(2, All<Bullet>().Select(b => b.transform.position.x).Distinct().Count());
        Run(3f);
        // Three seconds later the cooldown animator must be back in its cool-down state.
        Assert.Equal(Weapon.weaponCoolDownHash, State(cooldown));
    }

    [Fact]
    public void SpecialAmmo_OverPower_RightTouchBurst_ThenStandard()
    {
        // Only laser boosters spawn, so the Touching call below finds one.
        Play(before: () => Boosters(typeof(LaserBoost)));
        var weapon = Gun;
        var overPower = weapon.cannons[0].GetComponent<Cannon>().cannonOverPower;
        Touching<LaserBoost>(ShipAt);
        // Picking up the laser must show the cannon's over-power object playing its over-power
        // state.
        Assert.True(overPower.activeSelf);
        Assert.Equal(Weapon.overPowerHash, State(overPower.GetComponent<Animator>()));
        Host.Touch(Right);
        Run(0.9f);
        Assert.False(overPower.activeSelf);
        // Within 0.9 s of the right touch the over-power object hides and exactly 8 laser bullets
        // exist.
        Assert.Equal(8, All<LaserBullet>().Length);
        Run(0.2f);
        // Shortly after the burst the weapon holds no special ammo, and a left touch fires a
        // bullet that is not a laser near the ship, below y -5.
        Assert.True(weapon.specialAmmo == null);
        Host.Touch(Left);
        Host.Step(Frame);
        Assert.Contains(All<Bullet>(), b => !(b is LaserBullet) && b.transform.position.y < -5f);
    }

    [Fact]
    public void Missiles_ArmRack_RightTouchLaunchesAtEnemy()
    {
        // Only missile items spawn, and minion waves come at most a second apart, so a drone
        // target is on screen soon.
        Play(before: () => { Boosters(typeof(MissileItem)); Find<MinionsSpawnController>().maxTimeBetweenWaves = 1f; });
        var rack = Gun.missileRack.GetComponent<StandarMissileRack>();
        Touching<MissileItem>(ShipAt);
        Assert.Equal(WeaponStatus.Armed, rack.status);
        // The pickup arms the rack with two missiles.
        Assert.Equal(2, rack.missiles.Count);
        Run(5f, () => Find<PirateDrone>() != null);
        Host.Touch(Right);
        Host.Step(Frame);
        Assert.Equal(WeaponStatus.OnFire, rack.status);
        // The launched missile is the one that no longer has a parent.
        var missile = Array.Find(All<StandarTargetMissile>(), m => m.transform.parent == null);
        Run(0.3f);
        var rock = Touching<Asteroid>(missile.transform.position); // in its way: it dies, the missile flies on
        Host.Step(Frame);
        Assert.True(rock.isDead && missile.gameObject.activeSelf);
        // No fade sprite exists yet, so the one found after the enemy count rises is the explosion
        // of this missile's hit.
        Assert.Null(Find<AlphaFadeSprite>());
        Run(4f, () => GameData.EnemyData > 0);
        Assert.Equal(1, GameData.EnemyData);
        Assert.NotNull(Find<AlphaFadeSprite>()); // the explosion
        // After the hit the rack returns to Normal.
        Assert.Equal(WeaponStatus.Normal, rack.status);
    }

    [Fact]
    public void Shield_PickupShows_HitTakesIt_NextHitEndsGame()
    {
        // Starting shield power is 0, so the only protection comes from the picked-up booster.
        var ship = Play(0f, () => Boosters(typeof(ShieldBooster)));
        var sprite = ship.transform.Find("Shield").GetComponent<SpriteRenderer>();
        Assert.False(sprite.enabled);
        Touching<ShieldBooster>(ShipAt);
        Assert.Equal(5f, ship.Shield.CurrentPower);
        Assert.True(sprite.enabled);
        Touching<Asteroid>(ShipAt);
        // One asteroid drains the booster's 5 power to 0 and hides the sprite without ending the
        // game.
        Assert.Equal(0f, ship.Shield.CurrentPower);
        Assert.False(sprite.enabled || Over);
        Touching<Asteroid>(ShipAt);
        Assert.True(Over);
        // With no shield left, the next asteroid ends the game and the ship plays its damage
        // state.
        Assert.Equal(Animator.StringToHash("AtlasCharacter_DMG"), State(ship.animator));
    }

    [Fact]
    public void Speed_RaisesGameSpeedForItsTime()
    {
        Play(before: () => Boosters(typeof(Speed)));
        var game = CurrentGameStatus.Instance;
        var speed = Touching<Speed>(ShipAt);
        // One booster raises game speed to 1.5 for speedMultiplerSecondTime seconds.
        Assert.Equal(1.5f, game.currentSpeedGame);
        Run(speed.speedMultiplerSecondTime - 0.2f);
        Assert.Equal(1.5f, game.currentSpeedGame);
        Touching<Speed>(ShipAt); // a second one before the first ends: normal speed only after the last
        // The second booster's timer runs from its own pickup: 0.2 s before it ends, speed is
        // still 2, past the point where the first one would have ended; 0.2 s after it ends, speed
        // is 1 and the booster state is None.
        Assert.Equal(2f, game.currentSpeedGame);
        Run(speed.speedMultiplerSecondTime - 0.2f);
        Assert.Equal(2f, game.currentSpeedGame);
        Run(0.4f);
        Assert.Equal((1f, GameBoosterStates.None), (game.currentSpeedGame, game.gameBoosterState));
    }

    [Fact]
    public void ShotAsteroids_FillPool_PanelCountsScoreUp()
    {
        Play(before: () =>
        {
            // A pool limit of 10 means one or two asteroid kills can fill the pool.
            Find<ScoreEventsManager>().maxScoreInPool = 10;
            Ship.fuel = 1000f; // for the waves below
        });
        var panel = Find<ScoreEventsManager>().pnlScoreAsteroids;
        // Shoots at most ten times, each time at a fresh asteroid 3 units above the ship, and
        // stops as soon as the panel shows.
        for (int i = 0; i < 10 && !panel.activeSelf; i++)
        {
            Touching<Asteroid>(Above(3f));
            Host.Touch(Left);
            Run(0.7f);
        }
        Assert.True(panel.activeSelf);
        Assert.True(GameData.AsteroidsDestroyed >= 2);
        float score = GameController.score;
        // The score at the moment the panel opens must be at least the pool limit.
        Assert.True(score >= 10f);
        Run(2f);
        // Two seconds later the panel text must have counted up to that score; 2.5 s after that
        // the panel hides.
        Assert.Equal("+ " + score, panel.GetComponent<ScoreWonPanel>().txtScore.text);
        Run(2.5f);
        Assert.False(panel.activeSelf);

        // The waves on the scene's own values: waveSize asteroids within a second, on one side, then the other.
        var waves = Find<WaveSpawnController>();
        // active holds the asteroids seen in the previous frame; came records each newly seen
        // asteroid's arrival time and x.
        var active = new HashSet<Asteroid>();
        var came = new List<(float time, float x)>();
        foreach (var side in new[] { SpawnPositionPositions.Right, SpawnPositionPositions.Left })
        {
            // Polls each frame, logging arrivals, until wavePosition differs from side.
            Run(90f, () =>
            {
                var now = All<Asteroid>();
                came.AddRange(now.Where(a => !active.Contains(a)).Select(a => (Time.time, a.transform.position.x)));
                active = new HashSet<Asteroid>(now);
                return waves.wavePosition != side;
            });
            // At least waveSize of the asteroids that arrived in the last second must be on that
            // side: x > 0 for Right, x ≤ 0 for Left.
            Assert.True(came.Count(a => a.time > Time.time - 1f && a.x > 0 == (side == SpawnPositionPositions.Right)) >= waves.waveSize);
        }
        // No ship shoots: the pools hold every asteroid on screen, up to the boss warning.
        var warning = Find<WaveSytemManagerSpawn>().warningMessage;
        Run(150f, () => warning.activeSelf);
        Assert.True(warning.activeSelf);
    }

    [Fact]
    public void ScientificData_PickupScoresCountsShowsPoints()
    {
        // A timeSpawn of 1 makes an item come within Touching's 10 s.
        Play(before: () => Find<ScientificDataSpawnController>().timeSpawn = 1f);
        var data = Touching<ScientificData>(ShipAt);
        // The pickup adds its points straight to GameController.score and counts one piece of
        // data.
        Assert.Equal(data.points, GameController.score);
        Assert.Equal(1, GameData.ScientificData);
        Assert.True(data.scoreMessage.activeSelf);
        Assert.Equal("+" + data.points, data.scoreMessage.GetComponent<Text>().text);
        // The "+points" message must appear at the ship's x, to two decimals.
        Assert.Equal(ShipAt.x, data.scoreMessage.transform.position.x, 2);
    }

    [Fact]
    public void Wave_WarningBossMusic_DeathSavesWavesAndLoops()
    {
        WaveSytemManagerSpawn wave = null;
        // QuickBoss shortens the wave to 1 s and the checks to 0.5 s, so the warning and boss come
        // within a few seconds.
        Play(before: () => wave = QuickBoss());
        var level = Find<LevelSpawnController>();
        var music = Find<GameMusicController>().GetComponent<AudioSource>();
        Run(3f, () => wave.warningMessage.activeSelf);
        Assert.True(wave.warningMessage.activeSelf);
        Run(3f, () => Find<PirateBoss>() != null);
        Assert.True(music.isPlaying && music.clip.name == "BossMusic");
        // A single 30-damage call, with no frame stepped, must already count a completed wave,
        // show "1", save TopWaves, switch back to normal music and remove every enemy.
        Find<PirateBoss>().GetComponent<Health>().SetDamage(30f, BulletPrefab);
        Assert.Equal(1, LevelSpawnController.completedWaves);
        Assert.True(level.wavesMessagePanel.activeSelf && level.txtCurrentWaves.text == "1");
        Assert.Equal(1, GameData.TopWaves);
        Assert.Equal("NormalMusic", music.clip.name);
        Assert.Empty(All<EnemyBase>());
        // After timeBetweenWaves plus 0.1 s the panel hides, and the still-active wave manager
        // warns of the next boss.
        Run(level.timeBetweenWaves + 0.1f);
        Assert.False(level.wavesMessagePanel.activeSelf);
        Assert.True(wave.gameObject.activeSelf);
        Run(3f, () => wave.warningMessage.activeSelf);
        Assert.True(wave.warningMessage.activeSelf);
    }

    [Fact]
    public void Enemies_MinionsAlternate_BossShootsLaunchesDrones()
    {
        // A waveDuration of 2 s gives drones time to come before the boss.
        Play(before: () => { QuickBoss().waveDuration = 2f; Find<MinionsSpawnController>().maxTimeBetweenWaves = 1f; });
        Run(3f, () => All<PirateDrone>().Length >= 2);
        // Two drones moving in opposite x directions show that minion waves alternate sides.
        Assert.Equal(2, All<PirateDrone>().Select(d => Math.Sign(d.moveItemBase.axisMove.x)).Distinct().Count());
        Run(3f, () => Find<PirateBoss>() != null);
        var boss = Find<PirateBoss>();
        Assert.Contains(All<DamageItem>(), d => d.name.StartsWith("EnemyBullet"));
        foreach (var drone in All<PirateDrone>()) // shot down: the hangar has room
        {
            Host.Touch(Left);
            Run(1f, () => Find<Bullet>() != null);
            // Moving the drone onto a live bullet makes the next frame's trigger pass kill it.
            drone.transform.position = Find<Bullet>().transform.position;
            Host.Step(Frame);
            Assert.True(drone.isDead);
        }
        int killed = GameData.EnemyData;
        Assert.True(killed >= 2);
        // Within 20 s the boss must open its hangar once it is below its end position, and must
        // still be shooting.
        Run(20f, () => boss.animator.GetBool("OpenHangar"));
        Assert.True(boss.animator.GetBool("OpenHangar") && boss.transform.position.y < boss.endPosition.y);
        Assert.Contains(All<DamageItem>(), d => d.name.StartsWith("EnemyBullet")); // the boss's
        Run(2f);
        Assert.Equal(3, All<PirateDrone>().Length);
        // Two seconds later three drones exist, and EnemyData is unchanged, so launched drones are
        // not counted as kills.
        Assert.Equal(killed, GameData.EnemyData);
    }

    [Fact]
    public void GameOverPanel_CountsScore_RecordAndWaves_Kept()
    {
        // Records of 5 and 3 are saved before Play, so a score of 40 beats the first and 0 waves
        // leave the second.
        PlayerPrefs.SetInt(GameData.MAX_SCORE, 5);
        PlayerPrefs.SetInt(GameData.MAX_WAVES, 3);
        Play(0f, () =>
        {
            var spawn = Find<ScientificDataSpawnController>();
            spawn.timeSpawn = 0.5f;
            // Points are set before Awake, so the item picked up is worth 40.
            spawn.itemObject.GetComponent<ScientificData>().points = 40;
        });
        Touching<ScientificData>(ShipAt);
        // With shield 0, one asteroid ends the game right after the 40 points.
        Touching<Asteroid>(ShipAt);
        var panel = Scenes.GameOverPanel;
        Assert.True(panel.gameObject.activeSelf);
        Run(20f, () => panel.gameOverStatus == GameOverPanelStatus.InCountHighScore);
        Assert.Equal(("40", "40"), (panel.txtGameScoreValue.text, panel.txtLastHighScoreValue.text));
        // Once the panel reaches the high-score stage, both texts read 40, the record badge shows
        // and the score turns green.
        Assert.True(panel.imgHighScore.gameObject.activeSelf && panel.txtGameScoreValue.color == Color.green);
        var level = Find<LevelSpawnController>();
        // The wave texts show 0 for this run and the kept record of 3.
        Assert.Equal(("0", "3"), (level.txtCountWaves.text, level.txtTopCountWaves.text));
        PlayerPrefs.path = Prefs;
        // Re-reading the file shows that the new record of 40 was saved.
        Assert.Equal(40, GameData.HighScore);
    }

    [Fact]
    public void Background_StarsKeepComing_Nebulas()
    {
        Play(before: () => Find<NebulaSpawnController>().timeSpawn = 2f);
        var stars = new HashSet<Star>();
        // The poll never returns true, so the full 9 s run while every star seen is collected.
        Run(9f, () => { stars.UnionWith(All<Star>()); return false; });
        Assert.True(stars.Count >= 4);
        Assert.NotEmpty(All<Star>());
        // Exactly five nebula movers must exist with nebulas spawning every 2 s.
        Assert.Equal(5, All<MoveItem>().Count(m => m.name.StartsWith("Nebula")));
    }

    [Fact]
    public void NoAds_ReadsReceipt_AnsweredUnpaid_KeepsButton()
    {
        // noAds is set true before the menu loads, so the first frame must reset it when there is
        // no receipt.
        StoreManager.noAds = true;
        SceneManager.LoadScene(Scenes.Menu);
        Host.Step(Frame);
        Assert.False(StoreManager.noAds); // no receipt
        var store = Find<StoreManager>();
        // With billing not approving, the press leaves noAds false and the button shown.
        store.OnRemoveAdds();
        Assert.False(StoreManager.noAds);
        Assert.True(store.btnNoAds.activeSelf);
        UnityPurchasing.testApprovesNextPurchase = true; // the same press reaches billing: paid, the button goes
        store.OnRemoveAdds();
        Assert.True(StoreManager.noAds);
        Assert.False(store.btnNoAds.activeSelf);
    }

    [Fact]
    public void Fades_ExplosionDestroyed_FuelItemBlinks()
    {
        Play(before: () => Ship.fuel = 10f);
        // Explosion is called on the boss prefab's component and creates a fading sprite in the
        // scene.
        Find<BossSpawnController>().bossPrefab.GetComponent<PirateBoss>().Explosion();
        var explosion = Find<AlphaFadeSprite>().GetComponent<SpriteRenderer>();
        Run(0.15f);
        // At 0.15 s the alpha is partway; by 0.65 s it is 0 and the object is destroyed.
        Assert.InRange(explosion.color.a, 0.1f, 0.9f);
        Run(0.5f);
        Assert.Equal(0f, explosion.color.a);
        Assert.Null(Find<AlphaFadeSprite>());
        Run(10f, () => Find<Fuel>() != null);
        var blink = Find<Fuel>().GetComponent<SpriteRenderer>();
        var alphas = new List<float>();
        // Samples the fuel item's alpha every frame for 1.5 s.
        Run(1.5f, () => { alphas.Add(blink.color.a); return false; });
        int low = alphas.IndexOf(alphas.Min());
        Assert.Equal(0.1f, alphas[low], 3);
        // The lowest alpha is 0.1, and after it the alpha climbs back to at least 0.99 without
        // ever going above 1.
        Assert.True(alphas.Skip(low).Max() >= 0.99f && alphas.Max() <= 1f);
    }

    [Fact]
    public void GameData_RecordsGrow_CountersAdd_Reset_Save()
    {
        // Records only grow: 20 after 50 keeps 50, and 1 after 3 keeps 3; each counter call adds
        // one.
        GameData.SetHighScore(50);
        GameData.SetHighScore(20);
        GameData.SetTopWaves(3);
        GameData.SetTopWaves(1);
        GameData.AddAsteroidDestroyed();
        GameData.AddAsteroidDestroyed();
        GameData.AddEnemyData();
        GameData.AddScientificData();
        GameData.Save();
        // Re-reading the file after Save shows that every value was saved.
        PlayerPrefs.path = Prefs;
        Assert.Equal((50, 3, 2, 1, 1), (GameData.HighScore, GameData.TopWaves, GameData.AsteroidsDestroyed, GameData.EnemyData, GameData.ScientificData));
        // ResetScore clears only the two records; the asteroid count stays 2.
        GameData.ResetScore();
        Assert.Equal((0, 0, 2), (GameData.HighScore, GameData.TopWaves, GameData.AsteroidsDestroyed));
    }
}
