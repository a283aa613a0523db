/*
 * A sound player reached through a static Instance, which Awake sets, so the last one woken up is
 * used. It plays each clip as a one-shot on its AudioSource, so clips can overlap; the item
 * overload plays the item's own audioClip.
 */
using Assets.Scripts.ItemsScripts;
using UnityEngine;

namespace Assets.Scripts.GameScripts.Sounds
{
    public class SoundsController : MonoBehaviour
    {
        public static SoundsController Instance { get; private set; }

        private AudioSource audioSource;

        void Awake()
        {
            Instance = this;
            this.audioSource = GetComponent<AudioSource>();
        }

        public void PlayClipEvent(AudioClip clip)
        {
            this.audioSource.PlayOneShot(clip);
        }

        public void PlayClipEvent(ItemBase item)
        {
            this.PlayClipEvent(item.audioClip);
        }
    }
}
