/*
 * Fuel pickup. On contact with the player's ship it refills either the full TotalFuel or
 * rechargeQuantity through the ship's control script, plays its sound and destroys its GameObject.
 * Start begins the fade on an AlphaChangeTime component that a child object must have.
 */
using Assets.Scripts.ItemsScripts;
using Assets.Scripts.SpritesHelpers;
using UnityEngine;

public class Fuel : ItemBase
{
    public bool rechargeCompletely = false;
    public float rechargeQuantity = 50f;

    protected override void Awake()
    {
        base.Awake();
    }

    void Start() 
    {
        this.gameObject.GetComponentInChildren<AlphaChangeTime>().StartFade();
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        var userShip = collision.gameObject.GetComponent<UserMainShip>();

        if (userShip == null)
        {
            return;
        }

        if (rechargeCompletely)
        {
            userShip.ControlScript.ChargeFuel(userShip.ControlScript.TotalFuel);
        }
        else
        {
            userShip.ControlScript.ChargeFuel(this.rechargeQuantity);
        }

        this.PlaySound();
        Destroy(gameObject);
    }
}
