/*
 * Each GetNext returns startValue·endValue / (startValue + (endValue − startValue)·e^(power·time))
 * and then advances time by one. With a negative power this climbs from startValue toward
 * endValue. With start 1, end 100 and power −0.2, the first call gives 1 and the eleventh about
 * 6.9.
 */
using UnityEngine;

namespace Assets.Scripts.Tools
{
    public class LogisticGrowth
    {
        public LogisticGrowth(float startValue, float endValue, float power = -0.2f)
        {
            // A start of 0 or less becomes 1; a start of 0 would keep the numerator at 0.
            this.startValue = startValue <= 0 ? 1 : startValue;
            this.endValue = endValue;
            this.power = power;
            currentValue = startValue;
            time = 0;
        }

        float startValue;
        float currentValue;
        float endValue;
        float power;
        float time;

        public float StartValue => startValue;
        public float CurrentValue => currentValue;

        public float GetNext()
        {
            currentValue = endValue == 0 ? 0 : startValue * endValue / (startValue + (endValue - startValue) * Mathf.Exp(power * time));
            time++;
            return currentValue;
        }
    }
}
