/*
 * Holds the overlay that Weapon shows and animates for loaded special ammo.
 */
using UnityEngine;

namespace Assets.Scripts.MainCharacter.Components.Weapons.Cannons
{
    public class Cannon : MonoBehaviour
    {
        public GameObject cannonOverPower;
    }
}
