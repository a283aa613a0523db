/*
 * A base MonoBehaviour for items: it holds a sound clip that PlaySound passes to the
 * SoundsController singleton, and Destroy only deactivates the object rather than removing it.
 */
using Assets.Scripts.GameScripts.Sounds;
using UnityEngine;

namespace Assets.Scripts.ItemsScripts
{
    public class ItemBase : MonoBehaviour
    {
        public AudioClip audioClip;

        protected virtual void Awake()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public void PlaySound()
        {
            SoundsController.Instance.PlayClipEvent(this);
        }

        public virtual void Destroy()
        {
            gameObject.SetActive(false);
        }
    }
}
