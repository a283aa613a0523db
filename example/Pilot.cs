// The player: tilts the phone and taps the screen as a person would, from what the scene shows.
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.GameScripts;
using Assets.Scripts.GameScripts.SpawnScripts.Probability;
using Assets.Scripts.ItemsScripts;
using Assets.Scripts.ItemsScripts.Boosters;
using Assets.Scripts.ItemsScripts.Damage;
using Assets.Scripts.ItemsScripts.Damage.Enemies;
using Assets.Scripts.MainCharacter.Components.Weapons;
using Assets.Scripts.MainCharacter.Components.Weapons.Ammunition;
using Assets.Scripts.MainCharacter.Components.Weapons.MissilesRacks;
using UnityEngine;

public class Pilot
{
    private const float Margin = 1.1f; // ship and threat radii with a little room
    private readonly System.Random random;
    private float nextLook, nextFire, nextSpecial, goal;

    public Pilot(int seed)
    {
        random = new System.Random(seed);
    }

    /// <summary>Decides this frame's tilt and touch (call before Host.Step).</summary>
    public void Fly()
    {
        var ship = Object.FindObjectOfType<UserMainShip>();
        if (ship == null || CurrentGameStatus.Instance.gameState != GameStates.Start)
        {
            Host.tilt = 0f;
            return;
        }
        Vector3 position = ship.transform.position;
        float top = CurrentGameStatus.Instance.MainCameraLimits.MaxY;
        var targets = Object.FindObjectsOfType<EnemyBase>()
            .Where(e => !e.isDead && e.transform.position.y > position.y + 1f && e.transform.position.y < top)
            .OrderBy(e => e.GetComponent<DamageItem>() != null) // ships before asteroids
            .ThenBy(e => e.transform.position.y)
            .Select(e => e.transform.position)
            .ToList();

        // A person looks again only after a moment: till then the ship keeps heading for the last choice.
        if (Time.time >= nextLook)
        {
            nextLook = Time.time + 0.1f + (float)random.NextDouble() * 0.2f;
            float reach = CurrentGameStatus.Instance.MainCameraLimits.MaxX - ship.transform.localScale.x / 0.6f; // the engine's clamp
            goal = Choose(position, targets, reach);
        }
        Host.tilt = Mathf.Clamp((goal - position.x) * 2f, -1f, 1f);

        // Fire at what is above; now and then the right half (special ammo or missiles).
        var weapon = ship.weapon.GetComponent<Weapon>();
        var rack = weapon.missileRack == null ? null : weapon.missileRack.GetComponent<StandarMissileRack>();
        var special = weapon.specialAmmo == null ? null : weapon.specialAmmo.GetComponent<SpecialAmmoBase>();
        bool specialReady = (special != null && special.weaponStatus == WeaponStatus.Normal && targets.Count > 0)
            || (rack != null && rack.status == WeaponStatus.Armed && Object.FindObjectOfType<BaseShootingEnemy>() != null);
        if (specialReady && Time.time >= nextSpecial)
        {
            nextSpecial = Time.time + 2f + (float)random.NextDouble() * 3f;
            Host.Touch(new Vector2(Screen.width * 0.75f, Screen.height * 0.5f));
        }
        else if (targets.Any(e => Mathf.Abs(e.x - position.x) < 1f) && Time.time >= nextFire)
        {
            nextFire = Time.time + 0.3f;
            Host.Touch(new Vector2(Screen.width * 0.25f, Screen.height * 0.5f));
        }
    }

    // Where it would like to be: under a falling pickup (fuel first), else under a target, else the middle;
    // away from threats at its row or on the way there: asteroids and enemy bullets (DamageItem), and
    // shooting drones (their bullets start where they are).
    private static float Choose(Vector3 position, List<Vector3> targets, float reach)
    {
        var threats = Object.FindObjectsOfType<DamageItem>().Select(t => t.transform.position)
            .Concat(Object.FindObjectsOfType<BaseShootingEnemy>().Select(t => t.transform.position))
            .Where(p => p.y > position.y - 1f && p.y < position.y + 5f)
            .ToList();
        var pickup = Object.FindObjectsOfType<ItemBase>()
            .Where(i => (i is Fuel || i is ScientificData || i is IProbabiltySpawn) && i.transform.position.y > position.y)
            .OrderBy(i => i is Fuel ? 0 : 1)
            .ThenBy(i => i.transform.position.y)
            .FirstOrDefault();
        float wanted = pickup != null ? pickup.transform.position.x : targets.Count > 0 ? targets[0].x : 0f;
        float best = position.x;
        float bestCost = float.MaxValue;
        for (float x = -reach; x <= reach; x += 0.1f)
        {
            float cost = Mathf.Abs(x - wanted) + 0.2f * Mathf.Abs(x - position.x);
            foreach (var threat in threats)
            {
                // On the way there: low enough to cross the ship's row, ahead in the direction of travel.
                bool inTheWay = threat.y < position.y + 1.5f
                    && (x > position.x ? threat.x > position.x && threat.x < x + Margin : threat.x < position.x && threat.x > x - Margin);
                if (Mathf.Abs(threat.x - x) < Margin || inTheWay)
                {
                    cost += 100f * (6f - (threat.y - position.y));
                }
            }
            if (cost < bestCost)
            {
                bestCost = cost;
                best = x;
            }
        }
        return best;
    }
}
