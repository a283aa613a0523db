/*
 * Routes first-touch input to the weapons: the left half of the screen fires the standard burst,
 * and the right half fires loaded special ammo or launches an armed missile rack. Both pickups
 * pass one gate that refuses while special ammo is held or the rack is armed. lastShoot times the
 * cooldown animation, and Start builds the rack through MissilesRacksFactory.
 */
using Assets.Scripts.GameScripts;
using Assets.Scripts.MainCharacter.Components.Weapons.Ammunition;
using Assets.Scripts.MainCharacter.Components.Weapons.Cannons;
using Assets.Scripts.MainCharacter.Components.Weapons.MissilesRacks;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.MainCharacter.Components.Weapons
{
    /// <summary>
    /// This class "manages" the spaceship's weapons
    /// like the cannons and special ammo
    /// </summary>
    public class Weapon : MonoBehaviour
    {
        public GameObject[] cannons;
        public GameObject standarAmmo;
        public GameObject specialAmmo;
        public GameObject missileRack;
        public GameObject weaponCooldown;
        /// <summary>
        /// -1 means idle. StandarFire sets it to 0, and it then counts seconds until the cooldown
        /// animation plays at 3.
        /// </summary>
        private float lastShoot = -1;
        public static int weaponOverloadHash = Animator.StringToHash("WeaponOlverload");
        public static int weaponCoolDownHash = Animator.StringToHash("WeaponCoolDown");
        public static int overPowerHash = Animator.StringToHash("OverPower");

        private Rect leftScreen;
        private Rect rightScreen;


        // Start is called before the first frame update
        void Start()
        {
            leftScreen = new Rect(0,0,Screen.width/2,Screen.height);
            rightScreen = new Rect(Screen.width/2,0, Screen.width/2, Screen.height);
            standarAmmo.GetComponent<StandarAmmo>().Recharge(false);
            missileRack = new MissilesRacksFactory().Create(GetComponentInParent<UserMainShip>().transform);
        }

        // Update is called once per frame
        void Update()
        {
            // Only the first touch is read, on the frame it begins, and only while the game is in
            // the Start state.
            if (CurrentGameStatus.Instance.gameState == GameStates.Start && Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Touch touch = Input.GetTouch(0);
                Vector2 touchPosition = touch.position;

                if (leftScreen.Contains(touchPosition))
                {
                    StandarFire();
                }

                if (rightScreen.Contains(touchPosition))
                {
                    SpecialFire();
                }
            }
            else
            {
                // Runs on every other frame, including frames with no new touch or outside the
                // Start state. After a standard shot, about 3 s of such frames plays the cooldown
                // animation and resets the timer to -1.
                if (lastShoot >= 3)
                {
                    weaponCooldown.GetComponent<Animator>().Play(weaponCoolDownHash);
                    lastShoot = -1;
                }
                else if (lastShoot != -1)
                {
                    lastShoot += Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// Refuses when the gate is closed. Otherwise it stores an instantiated copy as a child of
        /// this weapon and lights the cannon overlays; the bool tells the caller whether the pickup
        /// was taken.
        /// </summary>
        public bool PickupSpecialAmmo(GameObject specialAmmo)
        {
            if (!CanPickUpSpecialItem())
            {
                return false;
            }

            this.specialAmmo = Instantiate(specialAmmo);
            this.specialAmmo.transform.SetParent(this.transform);

            AnimationSpecialCannon();
            return true;
        }

        public bool PickUpRack(GameObject missile)
        {
            if (!CanPickUpSpecialItem())
            {
                return false;
            }

            StandarMissileRack rack = missileRack.GetComponent<StandarMissileRack>();
            // The rack is refilled only when empty, but the method returns true whenever the gate
            // passed.
            if (rack != null && rack.missiles == null || rack.missiles.Count <= 0)
            {
                rack.Recharge(missile);
            }
            return true;
        }

        private void AnimationSpecialCannon()
        {
            SpecialAmmoBase special = specialAmmo.GetComponent<SpecialAmmoBase>();

            for (int i = 0; i < cannons.Length; i++)
            {
                Cannon cannon = cannons[i].GetComponent<Cannon>();
                cannon.cannonOverPower.SetActive(true);
                // Each overlay borrows the special ammo's animator controller before playing
                // OverPower, so every cannon needs a Cannon component with an Animator on its
                // overlay.
                cannon.cannonOverPower.GetComponent<Animator>().runtimeAnimatorController = special.cannonAnimator.runtimeAnimatorController;
                cannon.cannonOverPower.GetComponent<Animator>().Play(overPowerHash);
            }
        }

        private void StandarFire()
        {
            StandarAmmo ammo = standarAmmo.GetComponent<StandarAmmo>();
            if (ammo != null && ammo.stats.canFire && CanStandarFire())
            {
                var weaponAnimationController = weaponCooldown.GetComponent<Animator>();
                weaponAnimationController.Play(weaponOverloadHash);
                ammo.cannonAnimator = weaponAnimationController;
                // Restarts the 3 s cooldown timer that Update reads.
                lastShoot = 0;

                ammo.Fire(cannons);
            }
        }

        private IEnumerator Cooldown()
        {
            weaponCooldown.GetComponent<Animator>().Play(weaponCoolDownHash);
            yield return new WaitForSeconds(standarAmmo.GetComponent<StandarAmmo>().stats.cooldownTime);
        }

        private void SpecialFire()
        {
            // SpecialAmmoBase destroys its own object after its burst. Unity's null check then
            // treats specialAmmo as null, which sends the next right-side touch to the rack branch
            // and reopens the pickup gate.
            SpecialAmmoBase special = specialAmmo != null ? specialAmmo.GetComponent<SpecialAmmoBase>() : null;
            if (special != null && special.weaponStatus == WeaponStatus.Normal)
            {
                special.weaponStatus = WeaponStatus.OnFire;
                specialAmmo.SetActive(true);
                special.Fire(cannons);

                foreach (var cannonGameObject in cannons)
                {
                    Cannon cannon = cannonGameObject.GetComponent<Cannon>();
                    cannon.cannonOverPower.SetActive(false);
                }
            }
            else
            {
                // Reached when no special ammo is ready, including while it is still firing; the
                // rack launches only from Armed.
                StandarMissileRack rack = missileRack.GetComponent<StandarMissileRack>();
                if (rack.status == WeaponStatus.Armed)
                {
                    rack.Launch();
                }
            }
        }

        private bool CanStandarFire()
        {
            return specialAmmo == null || specialAmmo.GetComponent<SpecialAmmoBase>().weaponStatus != WeaponStatus.OnFire;
        }

        private bool CanPickUpSpecialItem()
        {
            SpecialAmmoBase special = specialAmmo == null ? null : specialAmmo.GetComponent<SpecialAmmoBase>();
            StandarMissileRack rack = missileRack.GetComponent<StandarMissileRack>();
            // True only with no special ammo and no armed rack, so a pickup is accepted while the
            // rack is empty or mid-launch.
            return special == null && (missileRack == null || rack.status != WeaponStatus.Armed);
        }
    }
}
