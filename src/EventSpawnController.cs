/*
 * Listens to the static BoostEventHandler.OnBoostEvent. For each event it clones, above the
 * screen, the first entry in spawnObjects that has a component of the requested type, such as the
 * Fuel type that EngineScript raises.
 */
using Assets.Scripts.GameScripts;
using System;
using UnityEngine;

public class EventSpawnController : Assets.Scripts.GameScripts.SpawnScripts.BaseSpawnController
{
    public GameObject[] spawnObjects;

    protected override void Start()
    {
        base.Start();

        BoostEventHandler.OnBoostEvent += SpawnEvent;
    }

    private void SpawnEvent(Type type)
    {
        GameObject g = null;

        foreach (var item in spawnObjects)
        {
            if (item.GetComponent(type) != null)
            {
                g = item;
                break;
            }
        }

        // With no matching entry g is still null here, so each raised type needs an entry.
        // Activating the source makes the clone start active.
        g.SetActive(true);

        Instantiate(g, GetVectorToSpawn(g), Quaternion.identity);
    }

    private void OnDestroy()
    {
        BoostEventHandler.OnBoostEvent -= SpawnEvent;
    }
}
