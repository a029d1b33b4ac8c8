/*
 * Sets the base m_PerAddTime to 300 and, after the base start or end logic, broadcasts
 * OnDoubleGetFruit with true or false.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class DoubleGetFruit : PersistentlyAdEffectHandler
    {
        public DoubleGetFruit(AdType adType) : base(adType)
        {
            m_PerAddTime = 300;
        }
        protected override void StartAdEffect()
        {
            base.StartAdEffect();
            TSingleton<EventSystem>.S.Send(EventID.OnDoubleGetFruit, true);
        }

        protected override void EndAdEffect()
        {
            base.EndAdEffect();
            TSingleton<EventSystem>.S.Send(EventID.OnDoubleGetFruit, false);
        }
    }
}
