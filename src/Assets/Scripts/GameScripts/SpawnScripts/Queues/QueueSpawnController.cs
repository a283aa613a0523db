/*
 * Builds, in Awake, a queue of size inactive copies of type at the camera's minimum corner. The
 * copies are parented under this object when attachedChild is set, and the queue is left to
 * subclasses to use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.GameScripts.SpawnScripts.Queues
{
    public class QueueSpawnController : BaseSpawnController
    {
        public int size;
        public GameObject type;
        protected Queue<GameObject> queue;
        public bool attachedChild = true;

        private void Awake()
        {
            CreateQueue();
        }

        protected override void Start()
        {
            base.Start();
        }

        protected void CreateQueue()
        {
            // Deactivating the source first makes each clone start inactive.
            type.SetActive(false);
            queue = new Queue<GameObject>();
            for (int i = 0; i < size; i++)
            {
                var gameObj = Instantiate(type, new Vector2(CurrentGameStatus.Instance.MainCameraLimits.MinX, CurrentGameStatus.Instance.MainCameraLimits.MinY), Quaternion.identity);
                if (attachedChild)
                {
                    gameObj.transform.SetParent(gameObject.transform);
                }
                queue.Enqueue(gameObj);
            }

        }
    }
}
