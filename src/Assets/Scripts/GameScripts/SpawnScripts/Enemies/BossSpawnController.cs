/*
 * Keeps one boss instance, created in Start and parked hidden above the screen. SpawnBoss refills
 * its health, moves it back to that spot, activates it, calls Arrival and switches to boss music.
 * When the boss raises DeathEvent, the controller restores normal music and forwards the event as
 * BossDeathEvent.
 */
using Assets.Scripts.GameScripts.SpawnScripts.Probability;
using Assets.Scripts.ItemsScripts;
using Assets.Scripts.ItemsScripts.Damage.Enemies;
using Assets.Scripts.Tools;
using System;
using UnityEngine;


namespace Assets.Scripts.GameScripts.SpawnScripts.Enemies
{
    public class BossSpawnController : BaseSpawnController
    {
        public GameObject bossPrefab;

        public event EventHandler BossDeathEvent;
        protected BossBase bossBase;

        public AudioClip bossMusic;

        protected override void Start()
        {
            base.Start();

            // From here on the field refers to the scene instance, so every SpawnBoss reuses the
            // same boss.
            bossPrefab = Instantiate(bossPrefab, new Vector2(0, CurrentGameStatus.Instance.MainCameraLimits.MaxY + 5f), Quaternion.identity);
            bossBase = bossPrefab.GetComponent<BossBase>();
            bossBase.DeathEvent += BossBase_DeathEvent;  
            bossPrefab.SetActive(false);
        }

        protected void BossBase_DeathEvent(object sender, EventArgs e)
        {
            // Normal music is restored only when something listens to BossDeathEvent.
            if (BossDeathEvent != null)
            {
                GameMusicController.Instance.Play();
                BossDeathEvent(sender, e);
            }
        }

        public void SpawnBoss()
        {
            Health health = bossPrefab.GetComponent<Health>();
            // Health is reset on each spawn, so a reused boss starts full.
            health.SetLife(health.totalLife);

            bossPrefab.transform.position = new Vector2(0, CurrentGameStatus.Instance.MainCameraLimits.MaxY + 5f);
            bossPrefab.SetActive(true);
            bossBase.Arrival();

            GameMusicController.Instance.PlayBossMusic(bossMusic);
        }

        private void OnDestroy()
        {
            if(bossBase != null) 
                bossBase.DeathEvent -= BossBase_DeathEvent;
        }
    }
}
