/*
 * Pirate boss. Arrival sends it downward; once it is below endPosition.y, LateUpdate turns it
 * left, starts its multi-cannon shooting and begins launching drones. Shooting events drive its
 * movement: deceleration is on during a burst and off after it, and running out of ammo recharges
 * and restarts shooting at once. Awake builds a fixed set of drone copies that are cycled through
 * a queue and launched from alternating hangar points whenever fewer Minion-tagged objects than
 * hangarCapacity exist.
 */
using Assets.Scripts.GameScripts;
using Assets.Scripts.GameScripts.Sounds;
using Assets.Scripts.GameScripts.SpawnScripts;
using Assets.Scripts.GameScripts.SpawnScripts.Enemies;
using Assets.Scripts.VFX.Explosions;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts.Damage.Enemies.Pirates
{
    public class PirateBoss : BossBase, IExplosiveItem
    {
        /// <summary>
        /// Only the y value is used, as the height where the descent ends.
        /// </summary>
        public Vector2 endPosition;
        protected MultiCannonShootingEnemy shootingEnemy;
        public GameObject droneType;
        public AudioClip bossDroneHatchAudio;
        /// <summary>
        /// Drone pool filled in Awake. Drones always go back into the queue and are relaunched only
        /// once they are inactive.
        /// </summary>
        private Queue<GameObject> drones = new Queue<GameObject>();

        /// <summary>
        /// Declared as a float but used as a count: it sets the pool size, the minion cap and the
        /// number of drones per hangar opening. For example, 3 builds three drones.
        /// </summary>
        public float hangarCapacity = 3;
        public float minTimeDrones = 3;
        public float maxTimeDrones = 6;
        public float timeBetweenDrone = 0.3f;
        public Vector2 hangarPositionLeft = new Vector2(-0.8f, 0.905f);
        public Vector2 hangarPositionRigth = new Vector2(0.8f, 0.905f);

        protected override void Awake()
        {
            base.Awake();
            // The movement component whose axisMove and decelerate fields this class drives.
            this.moveItemBase = gameObject.GetComponent<MoveItemBase>();
            shootingEnemy = gameObject.GetComponent<MultiCannonShootingEnemy>();
            shootingEnemy.WithoutAmmo += WithOutAmmo;
            shootingEnemy.ShotEvent += OnShot;
            shootingEnemy.AfterShotEvent += OnAfterShot;
            // Health thresholds are set in code here and replace any list assigned in the
            // inspector.
            this.ConfigureHealthAnim();
            this.CreateDrones();
        }

        protected virtual void LateUpdate()
        {
            // The check for the downward axis makes this happen once per descent: after the switch
            // to left, it no longer matches until Arrival sets down again.
            if (gameObject.transform.position.y < endPosition.y && moveItemBase.axisMove == Vector3.down)
            {
                shootingEnemy.StartShooting();
                StartCoroutine(LaunchDrones());
                moveItemBase.axisMove = Vector3.left;
            }
        }

        protected virtual void ConfigureHealthAnim()
        {
            var health = gameObject.GetComponent<Health>();

            health.damageAnimation = new List<DamageAnimState>
            {
                new DamageAnimState(){ triggerName = "DmgOne", percentage = 70f},
                new DamageAnimState(){ triggerName = "DmgTwo", percentage = 40f },
                new DamageAnimState(){ triggerName = "DmgTree", percentage = 20 }
            };
        }

        protected virtual void CreateDrones()
        {
            // The template is deactivated first, so every copy starts inactive and counts as ready
            // for launch.
            droneType.SetActive(false);

            for (int ii = 0; ii < this.hangarCapacity; ii++)
            {
                GameObject drone = GameObject.Instantiate(droneType);
                this.drones.Enqueue(drone);
            }
        }

        public void WithOutAmmo(object sender, EventArgs arg)
        {
            // Restarts right away with full ammo. StartShooting begins a new Shoot coroutine
            // because the old one ended when ammo ran out.
            shootingEnemy.Recharge();
            shootingEnemy.StartShooting();
        }

        public override void Arrival()
        {
            // Rebind resets the animator before the descent begins.
            animator.Rebind();
            moveItemBase.decelerate = false;
            moveItemBase.axisMove = Vector3.down;
        }

        /// <summary>
        /// Slows during each burst and resumes after it, through ShotEvent and AfterShotEvent.
        /// </summary>
        public void OnShot(object sender, EventArgs arg)
        {
            moveItemBase.decelerate = true;
        }

        public void OnAfterShot(object sender, EventArgs arg)
        {
            moveItemBase.decelerate = false;
        }

        IEnumerator LaunchDrones()
        {
            
            // The side is toggled before each launch, so the first drone leaves from the left, the
            // next from the right, and so on.
            SpawnPositionPositions spawnPosition = SpawnPositionPositions.Right;
            while (true) 
            {
                if (CurrentGameStatus.Instance.gameState == GameStates.Start)
                {
                    yield return new WaitForSeconds(UnityEngine.Random.Range(minTimeDrones, maxTimeDrones));

                    // Counts every Minion-tagged object in the scene, not only this boss's drones.
                    if (GameObject.FindGameObjectsWithTag("Minion").Length < hangarCapacity)
                    {
                        moveItemBase.decelerate = true;
                        animator.SetTrigger("OpenHangar");
                        // Pauses for the length of the layer 0 state reported at this moment
                        // before releasing drones.
                        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);

                        for (int ii = 0; ii < this.hangarCapacity; ii++)
                        {
                            // Every pool slot is cycled. A drone that is still active is put back
                            // without launching, but it still costs a timeBetweenDrone wait.
                            GameObject currentDrone = drones.Dequeue();
                            SoundsController.Instance.PlayClipEvent(this.bossDroneHatchAudio);

                            if (!currentDrone.activeSelf)
                            {
                                spawnPosition = spawnPosition == SpawnPositionPositions.Left ?
                                    SpawnPositionPositions.Right : SpawnPositionPositions.Left;

                                // The same parenting step as the cannons: the hangar offset
                                // becomes a world position, and then the drone is detached.
                                currentDrone.transform.SetParent(transform);
                                currentDrone.transform.localPosition = spawnPosition == SpawnPositionPositions.Left ?
                                    hangarPositionLeft : hangarPositionRigth;
                                currentDrone.transform.parent = null;
                                currentDrone.GetComponent<PirateDrone>().LaunchDrone(spawnPosition, this);
                            }

                            this.drones.Enqueue(currentDrone);
                            yield return new WaitForSeconds(timeBetweenDrone);
                        }

                        animator.SetTrigger("CloseHangar");
                        moveItemBase.decelerate = false;
                    }

                }
                else if (CurrentGameStatus.Instance.gameState == GameStates.GameOver)
                {
                    // Only GameOver ends the coroutine; other states that are not Start wait one
                    // frame at a time.
                    break;
                }
                else
                {
                    yield return null;
                }
            }
        }

        protected override void OnDeath()
        {
            base.OnDeath();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes the three handlers added in Awake.
            shootingEnemy.WithoutAmmo -= WithOutAmmo;
            shootingEnemy.ShotEvent -= OnShot;
            shootingEnemy.AfterShotEvent -= OnAfterShot;
        }
    }
}
