/*
 * Keeps a chain of background stars going: Start places one randomly chosen prefab from starts
 * with its y forced to 0, then publishes OnSpawnStar through the static spawnStar delegate so that
 * Star instances can ask for the next star.
 */
using Assets.Scripts.GameScripts.SpawnScripts;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.GameScripts.SpawnScripts
{
    public class StartsBackgroundSpawn : BaseSpawnController
    {
        /// <summary>
        /// Static so a star can request another star without a reference to this controller; it
        /// stays null until Start assigns it.
        /// </summary>
        public static SpawnStar spawnStar;
        public List<GameObject> starts;

        public delegate void SpawnStar();

        protected override void Start()
        {
            base.Start();
            GameObject tempStar = starts[UnityEngine.Random.Range(0, starts.Count)];
            Vector2 vector = GetVectorToSpawn(tempStar);
            vector.y = 0;
            GameObject.Instantiate(tempStar, vector,
               Quaternion.identity);
            spawnStar = OnSpawnStar;
        }

        public void OnSpawnStar()
        {
            GameObject tempStar = starts[UnityEngine.Random.Range(0, starts.Count)];
            var axis = GetVectorToSpawn(tempStar);
            GameObject.Instantiate(tempStar, axis,
                 Quaternion.identity);
        }
    }
}
