/*
 * Reuses a single item object. Each cycle moves it to a new point above the screen, waits
 * timeSpawn seconds, and then in the Start state resets its speed and activates it. The loop ends
 * at GameOver, and other states repeat the cycle without activating the item.
 */
using Assets.Scripts.ItemsScripts;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.GameScripts.SpawnScripts
{
    public class ScientificDataSpawnController : BaseSpawnController
    {
        public GameObject itemObject;
        public float timeSpawn = 10.0f;

        private void Awake()
        {
            itemObject.SetActive(false);
        }

        protected override void Start()
        {
            base.Start();
            StartCoroutine(SpawnScientificData());

        }

        private IEnumerator SpawnScientificData()
        {
            while (true)
            {
                // The position is set before the wait, so an item still active from the previous
                // cycle is moved as well.
                itemObject.transform.position = GetVectorToSpawn(itemObject);
                yield return new WaitForSeconds(timeSpawn);
                if (CurrentGameStatus.Instance.gameState == GameStates.Start)
                {
                    var move = itemObject.GetComponent<MoveItem>();
                    move.SetSpeed();
                    itemObject.SetActive(true);
                }
                else if (CurrentGameStatus.Instance.gameState == GameStates.GameOver)
                {
                    yield break;
                }
            }
        }
    }
}
