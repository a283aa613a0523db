/*
 * Shows a score popup. Each time the object is enabled, it sets its Text to "+" followed by
 * txtScore and starts a coroutine that deactivates it again after timeToHide seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.ItemsScripts.Messages
{
    public class ScoreObtained : MonoBehaviour
    {
        public string txtScore;
        public float timeToHide = 1f;

        void OnEnable()
        {
            GetComponent<Text>().text = "+" + this.txtScore;
            StartCoroutine(Hide());
        }

        IEnumerator Hide()
        {
            yield return new WaitForSeconds(this.timeToHide);
            gameObject.SetActive(false);
        }
    }
}
