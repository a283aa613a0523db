/*
 * Moves a ship sideways from the device tilt and burns fuel over time. It is a plain class that
 * its owner drives through Move. Each Move applies the accelerometer's x reading, clamps the
 * position to the camera bounds, and then subtracts a random amount of fuel tied to the game
 * speed. Falling to 50% and then to 15% of the tank each raises the fuel message and a boost event
 * for Fuel once, tracked by fuelStatus. ChargeFuel refills the tank and re-arms both warnings. At
 * zero fuel it switches the game to GameOver, unlocks an achievement and plays the no-fuel
 * animation.
 */
using Assets.Scripts.GameScripts.MovementScripts;
using System;
using UnityEngine;

namespace Assets.Scripts.GameScripts.MovementScripts
{
    public class EngineScript: BoostEventHandler
    {
        private float speedLimitedX;
        private float totalFuel;
        private float currentFuel;

        [HideInInspector]
        private float xScreenLimited;
        private FuelStatus fuelStatus; 

        Transform transform;

        public EngineScript(Transform transform, float speedLimitedX, float fuel)
        {
            this.transform = transform; 
            this.speedLimitedX = speedLimitedX;
            this.currentFuel = fuel;
            this.totalFuel = fuel;
            this.fuelStatus = FuelStatus.Normal;
            // The limit shrinks with the ship's x scale, e.g. scale 0.6 gives 1, so the ship stops
            // 1 unit inside MaxX on each side.
            float converterScale = this.transform.localScale.x / 0.6f;
            this.xScreenLimited = CurrentGameStatus.Instance.MainCameraLimits.MaxX - converterScale;
        }

        public float TotalFuel { get => totalFuel; }

        public virtual void Move()
        {
            DirectionControl();
            ConsumeFuel();
        }

        protected virtual void DirectionControl()
        {
            Vector2 movement = new Vector2(Input.acceleration.x, 0);
            // Multiplying by deltaTime makes speedLimitedX a rate per second at full tilt,
            // independent of frame rate.
            movement.x *= Time.deltaTime * speedLimitedX;
            transform.Translate(movement);
            // The clamp runs after Translate, so a move past the edge is pulled back within the
            // same call.
            transform.position = new Vector2(Mathf.Clamp(transform.position.x, -xScreenLimited, xScreenLimited), transform.position.y);
        }

        protected virtual void ConsumeFuel()
        {
            // The burn rate per second is drawn between currentSpeedGame and three more, e.g.
            // speed 2 burns 2 to 5 units each second, so faster games drain the tank sooner.
            currentFuel -= UnityEngine.Random.Range(CurrentGameStatus.Instance.currentSpeedGame, CurrentGameStatus.Instance.currentSpeedGame +3) * Time.deltaTime;
            float percentageFuel = currentFuel / totalFuel;
            if (currentFuel <= 0)
            {
                GameController.OnChangeGameState(GameStates.GameOver);
                GooglePlayGames.PlayGamesPlatform.Instance.UnlockAchievement(GPGSIds.achievement_no_more_energy, null);

                UserMainShip.ChangeAnimationHandler(CharacterAnimStates.NoFuel);
            }

            // The 15% check only passes once the status is HalfTank. A drop from above 50%
            // straight to below 15% therefore sets HalfTank on this call and Low on the next,
            // raising two messages and two Fuel events.
            if (percentageFuel <= 0.15 && fuelStatus == FuelStatus.HalfTank)
            {
                fuelStatus = FuelStatus.Low;
                UserMainShip.ShowFuelMessageHandler(true);
                BoostEvent(typeof(Fuel));
            }
            else if (percentageFuel <= 0.5 && fuelStatus == FuelStatus.Normal)
            {
                fuelStatus = FuelStatus.HalfTank;
                UserMainShip.ShowFuelMessageHandler(true);
                BoostEvent(typeof(Fuel));
            }
        }    

        public virtual void ChargeFuel(float fuel)
        {
            float chargeFuel = currentFuel + fuel;
            // Refill is capped at the tank size, e.g. 80 + 50 with a total of 100 gives 100.
            this.currentFuel = chargeFuel >= this.totalFuel ? this.totalFuel : chargeFuel;
            // Going back to Normal re-arms both the 50% and 15% warnings for the next drain.
            fuelStatus = FuelStatus.Normal;
            UserMainShip.ShowFuelMessageHandler(false);
        }

    }
}
