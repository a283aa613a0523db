/*
 * Pulses the sprite's alpha between minValue and maxValue forever once StartFade is called. It
 * steps every timeToWait seconds and reverses direction at each bound. Only the minimum is
 * clamped, so a step that reaches or passes maxValue is kept as written.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.SpritesHelpers
{
    public class AlphaChangeTime : MonoBehaviour
    {
        SpriteRenderer sprite;
        public float timeToWait = 0.1f;
        public float changeAlphaPerLoop = 0.3f;
        public float minValue = 0.1f;
        public float maxValue = 1f;
        private bool subtract = true;

        void Awake()
        {
            sprite = gameObject.GetComponent<SpriteRenderer>();
        }

        public void StartFade()
        {
            StartCoroutine(AlphaChange());
        }

        IEnumerator AlphaChange()
        {
            Color color = sprite.color;
            while (true)
            {
                yield return new WaitForSeconds(timeToWait);
                // With alpha 1, step 0.5, minimum 0 and maximum 1, the values run 0.5, 0, 0.5, 1,
                // 0.5 and so on.
                color.a = subtract ? color.a - changeAlphaPerLoop : color.a + changeAlphaPerLoop;
                if (color.a <= minValue)
                {
                    color.a = minValue;
                    subtract = false;
                }
                else if (color.a >= maxValue)
                {
                    subtract = true;
                }
                sprite.color = color;
            }
        }
    }
}
