using System.Collections;
using UnityEngine;

namespace Assets.Scripts.MainCharacter.Components.Weapons.Ammunition
{
    public class SpecialAmmoBase : BaseAmmo<SpecialAmmoStats>
    {
        public Animator cannonAnimator;

        public override void Fire(GameObject[] cannons)
        {
            Recharge(false);
            StartCoroutine(FireCoroutine(cannons));
        }

        public override IEnumerator FireCoroutine(GameObject[] cannons)
        {
            yield return null;
        }
    }
}
