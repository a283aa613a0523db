/*
 * Chooses pooled objects by weighted chance. Awake clones each item quantityPerItem times into
 * spawnItems. GameObjectToSpawn sums the Probability of all items, draws a point between 0 and the
 * total, and walks the list, subtracting weights until the point falls inside one. It returns the
 * first inactive pooled copy with that item's IdentityName, or null when all copies of that item
 * are active.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.GameScripts.SpawnScripts.Probability
{
    public abstract class ProbabilitySpawnController : BaseSpawnController
    {
        public List<GameObject> items;
        public int quantityPerItem = 8;

        protected List<GameObject> spawnItems;

        private void Awake()
        {
            CreateQueue();
        }

        public void CreateQueue()
        {
            spawnItems = new List<GameObject>();
            foreach (var item in items)
            {
                // The source is deactivated first, so every clone starts inactive and counts as
                // available.
                item.SetActive(false);
                for (int i = 0; i < quantityPerItem; i++)
                {
                    spawnItems.Add(Instantiate(item, new Vector3(0, CurrentGameStatus.Instance.MainCameraLimits.MaxY + 1f), Quaternion.identity));
                }
            }
        }
        public GameObject GameObjectToSpawn()
        {
            float total = 0;
            GameObject item = null;

            foreach (var i in items)
            {
                total += i.GetComponent<IProbabiltySpawn>().Probability;
            }

            // For example, weights 1 and 3 give a total of 4. A point of 2.5 is not below 1,
            // becomes 1.5, which is below 3, so the second item is chosen.
            float randomPoint = Random.Range(0f, 1f) * total;

            for (int i = 0; i < items.Count; i++)
            {
                if (randomPoint < items[i].GetComponent<IProbabiltySpawn>().Probability)
                {
                    item = items[i];
                    break;
                }
                else
                {
                    randomPoint -= items[i].GetComponent<IProbabiltySpawn>().Probability;
                }
            }

            // The float Random.Range includes 1, so a point equal to the total passes every item
            // and the last one is used.
            if (item == null)
            {
                Debug.LogWarning("tast");
                item = items.Last();
            }

            return spawnItems.Where(x => !x.activeInHierarchy && x.GetComponent<IProbabiltySpawn>().IdentityName == item.GetComponent<IProbabiltySpawn>().IdentityName).FirstOrDefault();
        }

    }
}
