/*
 * Player ship. Awake points the static fuel-message and animation handlers at this instance. Start
 * builds an EngineScript from speedLimitedX and fuel, and a Shield from the child named "Shield".
 * Update moves the ship only while the game is in the Start state. Damage goes to the shield, and
 * pickups are forwarded to the Weapon on the weapon object.
 */
using Assets.Scripts.GameScripts;
using Assets.Scripts.GameScripts.MovementScripts;
using Assets.Scripts.MainCharacter.Components;
using Assets.Scripts.MainCharacter.Components.Weapons;
using System.Linq;
using UnityEngine;

/// <summary>
/// This class represents the main ship.
/// </summary>
public class UserMainShip : MonoBehaviour
{
    public delegate void ChangeAnimation(CharacterAnimStates animState);
    private EngineScript controlScript;
    public Animator animator;
    public float speedLimitedX = 25f;
    public float fuel = 100f;
    public GameObject fuelMessage;
    private static int idleHash = Animator.StringToHash("Idle");
    private static int travelHash = Animator.StringToHash("AtlasCharacter_Travel");
    private static int gameOverHash = Animator.StringToHash("AtlasCharacter_DMG");

    public delegate void ShowFuelMessage(bool show);
    public static ShowFuelMessage ShowFuelMessageHandler;
    public static ChangeAnimation ChangeAnimationHandler;
    private Shield shield;
    public GameObject weapon;
    private int layerAnimId;

    public EngineScript ControlScript => controlScript;
    public Shield Shield => shield;

    void Awake()
    {
        layerAnimId = animator.GetLayerIndex("BaseLayer");
        // The static handlers hold one ship at a time; each Awake replaces the previous
        // assignment.
        ShowFuelMessageHandler = OnShowFuelMessage;
        ChangeAnimationHandler = OnChangeAnimation;
    }

    void Start()
    {
        controlScript = new EngineScript(transform, speedLimitedX, fuel);
        shield = new Shield(gameObject.transform.Find("Shield").gameObject.GetComponent<SpriteRenderer>());
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrentGameStatus.Instance.gameState == GameStates.Start)
        {
            controlScript.Move();
        }
    }

    private void OnChangeAnimation(CharacterAnimStates animState)
    {

        // Maps each animation state to its target state hash and the bool parameter that leads
        // there; any other value does nothing.
        switch (animState)
        {
            case CharacterAnimStates.NoFuel:
                OnSetAnimation(idleHash, "TravelToIdle");
                break;
            case CharacterAnimStates.GameOver:
                OnSetAnimation(gameOverHash, "TravelToDMG");
                break;
            case CharacterAnimStates.Travel:
                OnSetAnimation(travelHash, "IdleToTavel");
                break;

        }
    }

    private void OnSetAnimation(int nextAnimation, string parameter)
    {
        if (animator == null)
            return;

        int currentAnimationHash = animator.GetCurrentAnimatorStateInfo(layerAnimId).shortNameHash;
        // Skipped when the layer is already in the target state. Otherwise the chosen bool is set
        // and every other Animator parameter is set false, so only one transition stays requested.
        if (currentAnimationHash != nextAnimation)
        {
            animator.SetBool(parameter, true);
            animator.parameters.Where(x => x.name != parameter).ToList().ForEach(c =>
            {
                animator.SetBool(c.name, false);
            });

        }
    }

    public void ReceiveDamage(float damage)
    {
        // A hit that drains the shield is still passed to it. Only a hit arriving once
        // CurrentPower is 0 or below ends the game and plays the damage animation.
        if (shield.CurrentPower <= 0)
        {
            GameController.OnChangeGameState(GameStates.GameOver);
            OnChangeAnimation(CharacterAnimStates.GameOver);

        }
        else
        {
            shield.ReceiveDamage(damage);
        }
    }

    public void OnShowFuelMessage(bool show)
    {
        fuelMessage.SetActive(show);
    }


    /// <summary>
    /// Returns false when Weapon refuses the pickup, which happens while special ammo is loaded or
    /// a rack is armed.
    /// </summary>
    public bool PickupSpecialAmmo(GameObject specialAmmo)
    {
        return weapon.GetComponent<Weapon>().PickupSpecialAmmo(specialAmmo);
    }

    public bool PickupMissile(GameObject missile)
    {
        return weapon.GetComponent<Weapon>().PickUpRack(missile);
    }
}
