// The rules the jobs rest on: growth curves, spawn choice, records, pick-up rules, damage, shield, score pool.
public class RuleTests : GameTest
{
    [Fact]
    public void LogisticGrowth_StartToEnd_ZeroStartIsOne_ZeroEndIsZero()
    {
        // Start 3, end 0.4, rate -0.2: the first value is 3, each next value is no larger, and by
        // the 60th call the value is 0.4.
        var growth = new LogisticGrowth(3f, 0.4f, -0.2f);
        var waits = Enumerable.Range(0, 60).Select(_ => growth.GetNext()).ToList();
        Assert.Equal(3f, waits[0], 4);
        Assert.True(waits.Zip(waits.Skip(1), (a, b) => b <= a).All(x => x));
        Assert.Equal(0.4f, waits.Last(), 3);
        // A start of 0 still gives 1 first, while an end of 0 with a start of 1 gives 0 first.
        Assert.Equal(1f, new LogisticGrowth(0f, 50f, -0.05f).GetNext()); // the first "+N" panel
        Assert.Equal(0f, new LogisticGrowth(1f, 0f).GetNext()); // a game over with no score
    }

    [Fact]
    public void SpawnerWaits_StayBetweenMinAndMax()
    {
        Play();
        var minions = Find<MinionsSpawnController>();
        var waves = Find<WaveSpawnController>();
        foreach (var (max, min, power) in new[]
        {
            (minions.maxTimeBetweenWaves, minions.minSecondsBetweenWaves, minions.timeReductionBetweenWaves),
            (waves.maxTimeBetweenWaves, waves.minSecondsBetweenWaves, waves.timeReductionBetweenWaves),
        })
        {
            var growth = new LogisticGrowth(max, min, power);
            // Uses the scene's own spawner values: each of 30 waits must lie within min and max,
            // with 0.01 of slack below min for float rounding.
            Assert.All(Enumerable.Range(0, 30).Select(_ => growth.GetNext()), wait => Assert.InRange(wait, min - 0.01f, max));
        }
    }

    [Fact]
    public void ProbabilitySpawn_PicksInactivePooledClonesOfEachKind()
    {
        Play();
        var spawner = Find<BoostSpawnController>();
        var first = spawner.GameObjectToSpawn();
        // Activating the first pick shows that an active clone is never offered again.
        first.SetActive(true);
        var picks = Enumerable.Range(0, 500).Select(_ => spawner.GameObjectToSpawn()).ToList();
        Assert.All(picks, p => Assert.False(p.activeSelf || spawner.items.Contains(p)));
        Assert.DoesNotContain(first, picks);
        // Each of the 500 picks is inactive and is not a prefab from items, and every kind in
        // items appears among them.
        Assert.Equal(spawner.items.Count, picks.Select(p => p.GetComponent<IProbabiltySpawn>().IdentityName).Distinct().Count());
        var asteroids = Find<AsteroidsSpawnController>(); // weights 60 and 40: the whole range is drawn
        // In 2000 draws the B count must fall between 760 and 840, around 800, the 40 % share.
        Assert.InRange(Enumerable.Range(0, 2000).Count(_ => asteroids.GameObjectToSpawn().name.StartsWith("AsteroidB")), 760, 840);
    }

    [Fact]
    public void GameData_LowerScore_KeepsRecords_PanelShowsOldRecord()
    {
        PlayerPrefs.SetInt(GameData.MAX_SCORE, 100);
        PlayerPrefs.SetInt(GameData.MAX_WAVES, 3);
        // This run scores 0 and clears 0 waves, both below the saved records of 100 and 3.
        Play(0f);
        Touching<Asteroid>(ShipAt);
        Assert.True(Over);
        var panel = Scenes.GameOverPanel;
        Run(2f, () => panel.gameOverStatus == GameOverPanelStatus.InCountHighScore);
        Assert.Equal(("0", "100"), (panel.txtGameScoreValue.text, panel.txtLastHighScoreValue.text));
        Assert.False(panel.imgHighScore.gameObject.activeSelf);
        PlayerPrefs.path = Prefs;
        // The panel shows 0 against the old 100 with no badge, and the file still holds 100 and 3.
        Assert.Equal((100, 3), (GameData.HighScore, GameData.TopWaves));
    }

    [Fact]
    public void Weapon_ArmedRackOrHeldAmmoRefusesPickups_UntilUsed()
    {
        Play(before: () => Boosters(typeof(MissileItem), typeof(LaserBoost)));
        var weapon = Gun;
        var rack = weapon.missileRack.GetComponent<StandarMissileRack>();
        // A right touch with nothing armed must not keep the rack from taking a missile item
        // afterwards.
        Host.Touch(Right); // nothing armed: nothing happens
        Touching<MissileItem>(ShipAt);
        Assert.Equal(WeaponStatus.Armed, rack.status);
        var laser = Touching<LaserBoost>(ShipAt);
        var missile = Touching<MissileItem>(ShipAt);
        Assert.True(laser.gameObject.activeSelf && missile.gameObject.activeSelf);
        // While the rack is armed, a laser and a second missile item touched by the ship stay
        // active: neither is taken, no ammo is held and the rack keeps two missiles.
        Assert.True(weapon.specialAmmo == null && rack.missiles.Count == 2);
        Host.Touch(Right);
        Run(1f);
        Assert.Equal(WeaponStatus.Normal, rack.status);
        Touching<LaserBoost>(ShipAt);
        var held = weapon.specialAmmo;
        Assert.NotNull(held);
        Assert.True(Touching<MissileItem>(ShipAt).gameObject.activeSelf && rack.status == WeaponStatus.Normal);
        // After firing, the rack is Normal and a laser is taken; while it is held, neither another
        // missile nor another laser is taken, and the held ammo stays the same.
        Assert.True(Touching<LaserBoost>(ShipAt).gameObject.activeSelf && weapon.specialAmmo == held);
    }

    [Fact]
    public void Health_LaserItsDamage_BulletsOne_Stages_Death()
    {
        Play(before: () => { Boosters(typeof(LaserBoost)); QuickBoss(); });
        var laser = Touching<LaserBoost>(ShipAt);
        // Lasers deal 2 each, and hold keeps the boss 2.5 above the ship every frame so that each
        // shot hits.
        laser.laserAmmo.GetComponent<SpecialAmmoBase>().bulletPrefab.GetComponent<LaserBullet>().damage = 2f;
        Run(5f, () => Find<PirateBoss>() != null);
        var boss = Find<PirateBoss>();
        var health = boss.GetComponent<Health>();
        Func<bool> hold = () => { boss.transform.position = Above(2.5f); return false; };
        hold();
        Host.Touch(Right);
        Run(1f, hold);
        Assert.Equal(14f, health.currentLife); // 8 lasers of 2
        Assert.True(boss.animator.GetBool("DmgOne") && !boss.animator.GetBool("DmgTwo"));
        Host.Touch(Left);
        Run(1f, hold);
        // From 30 life, 16 of laser damage leaves 14, then 6 of bullet damage leaves 8; 4 more
        // reaches the third stage, and the last 4 kills the boss, deactivates it and counts one
        // enemy.
        Assert.Equal(8f, health.currentLife); // 6 bullets of 1
        Assert.True(boss.animator.GetBool("DmgTwo") && !boss.animator.GetBool("DmgTree"));
        health.SetDamage(4f, BulletPrefab);
        Assert.True(boss.animator.GetBool("DmgTree") && !boss.isDead);
        health.SetDamage(4f, BulletPrefab);
        Assert.True(boss.isDead && !boss.gameObject.activeSelf);
        Assert.Equal(1, GameData.EnemyData);
    }

    [Fact]
    public void Shield_EnemyBulletsWearItDown_ThenGameOver()
    {
        var ship = Play(7f, () => Find<MinionsSpawnController>().maxTimeBetweenWaves = 1f);
        Func<DamageItem, bool> enemyBullet = d => d.name.StartsWith("EnemyBullet");
        Touching(ShipAt, enemyBullet);
        // Shield 7 and enemy bullets of 5: the first hit leaves 2, the second leaves 0 without
        // ending the game, and the third ends it.
        Assert.Equal(2f, ship.Shield.CurrentPower);
        Touching(ShipAt, enemyBullet);
        Assert.Equal(0f, ship.Shield.CurrentPower);
        Assert.False(Over);
        Touching(ShipAt, enemyBullet);
        Assert.True(Over);
    }

    [Fact]
    public void ScorePool_Fills_FullShowsPanelAndScores_KeepsLaterScores()
    {
        Play();
        var pool = ScoreEventsManager.Instance;
        pool.SetScore(30);
        pool.SetScore(20);
        // After 30 and 20 the pool holds 50 and the score is still 0.
        Assert.Equal((50, 0f), (pool.currentPool, GameController.score));
        Assert.False(pool.pnlScoreAsteroids.activeSelf);
        pool.SetScore(10); // the score that finds the pool full is counted with it
        Assert.True(pool.pnlScoreAsteroids.activeSelf && GameController.score == 60f);
        pool.SetScore(5); // while the panel counts: kept for the next count
        Run(5f);
        Assert.False(pool.pnlScoreAsteroids.activeSelf);
        // The panel closes, the pool keeps only the 5 and the score stays 60.
        Assert.Equal((5, 60f), (pool.currentPool, GameController.score));
    }

    [Fact]
    public void Pickups_TouchedByNotTheShip_StayAndGiveNothing()
    {
        // A shield of 5 and quick data spawns; pickups that overlap only an asteroid, not the
        // ship, must stay active and change neither shield, score nor data count.
        var ship = Play(5f, () => { Boosters(typeof(ShieldBooster)); Find<ScientificDataSpawnController>().timeSpawn = 0.5f; });
        Run(10f, () => Find<ShieldBooster>() != null && Find<ScientificData>() != null && Find<Asteroid>() != null);
        var (rock, shield, data) = (Find<Asteroid>(), Find<ShieldBooster>(), Find<ScientificData>());
        shield.transform.position = data.transform.position = rock.transform.position;
        Host.Step(Frame);
        Assert.True(shield.gameObject.activeSelf && data.gameObject.activeSelf && rock.gameObject.activeSelf);
        Assert.Equal((5f, 0f, 0), (ship.Shield.CurrentPower, GameController.score, GameData.ScientificData));
    }
}
