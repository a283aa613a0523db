/*
 * Builds an empty "StandarRack" object under the given parent, holding a StandarMissileRack with
 * two slots at x ±0.65, y 0.3. The rack stays unarmed until Recharge fills those slots.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.MainCharacter.Components.Weapons.MissilesRacks
{
    public class MissilesRacksFactory
    {
        public GameObject Create(Transform parent)
        {
            GameObject rack = new GameObject("StandarRack");
            rack.transform.parent = parent;
            rack.AddComponent<StandarMissileRack>();
            rack.GetComponent<StandarMissileRack>().racksPosition = new List<Vector2>()
            {
                new Vector2(0.65f,0.3f),
                new Vector2(-0.65f,0.3f),
            };
            return rack;
        }
    }
}
