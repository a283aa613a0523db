/*
 * Instantiates a random nebula from the list every timeSpawn seconds while the game is in the
 * Start state, and otherwise checks again each fixed update. Every nebula is a new instance, and
 * the loop never ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Assets.Scripts.GameScripts.SpawnScripts
{
    public class NebulaSpawnController : BaseSpawnController
    {
        public List<GameObject> nebulas;
        public float timeSpawn = 30f;

        protected override void Start()
        {
            base.Start();
            StartCoroutine(SpawnNebula());
        }

        IEnumerator SpawnNebula()
        {
            while (true)
            {
                if (CurrentGameStatus.Instance.gameState == GameStates.Start)
                {
                    // The int overload of Random.Range excludes its upper bound, so the index
                    // stays in 0 to Count−1.
                    GameObject spawnObject = nebulas[Random.Range(0, nebulas.Count)];
                    Instantiate(spawnObject, GetVectorToSpawn(spawnObject), Quaternion.identity);
                    yield return new WaitForSeconds(timeSpawn);
                }
                else
                {
                    yield return new WaitForFixedUpdate();
                }
            }
        }
    }
}
