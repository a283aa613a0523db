/*
 * A panel with a score text, shown or hidden by switching its own GameObject on or off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class ScoreWonPanel : MonoBehaviour
    {
        public Text txtScore;

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hidden()
        {
            gameObject.SetActive(false);
        }
    }
}
