/*
 * A static event carrying a Type, raised by subclasses through BoostEvent; nothing happens when
 * there are no subscribers.
 */
using System;

namespace Assets.Scripts.GameScripts
{
    public class BoostEventHandler
    {
        public static event Action<Type> OnBoostEvent;

        protected void BoostEvent(Type type)
        {
            if (OnBoostEvent != null)
            {
                OnBoostEvent(type);
            }
        }
    }
}
