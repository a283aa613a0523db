/*
 * Planet that moves only once MainMenuController.startGame is set, with its speed scaled by the
 * global game speed. On reaching stopOnY it halts for waitToStart seconds, switches the ship to
 * the Travel animation and resumes at maxSpeed.
 */
using Assets.Scripts.GameScripts;
using Assets.Scripts.ItemsScripts;
using UnityEngine;

public class Planet : MoveItem
{
    public bool starEngine;
    private float time = 0f;
    public float stopOnY = 12f;
    public float waitToStart = 2f;

    public override void Update()
    {
        // After starEngine turns true this branch is skipped, so the stop happens only once;
        // setting starEngine to true beforehand skips the stop entirely.
        if (this.transform.position.y <= stopOnY && !starEngine)
        {
            this.speed = 0f;
            this.time += Time.deltaTime;
            // Time builds up from deltaTime; for example, waitToStart 2 at 60 frames per second
            // takes about 120 frames.
            if(this.time >= this.waitToStart)
            {
                UserMainShip.ChangeAnimationHandler(CharacterAnimStates.Travel);
                this.speed = this.maxSpeed;
                this.starEngine = true;
            }
        }
        else if (MainMenuController.startGame)
        {
            this.Move();
        }
    }

    protected override void Move()
    {
        // Unlike the base movement, this always scales by currentSpeedGame, so a speed booster
        // also speeds up the planet.
        this.transform.position +=
            this.axisMove * (this.speed * CurrentGameStatus.Instance.currentSpeedGame * Time.deltaTime);
    }
}
