/*
 * Guide trigger that becomes ready once the guide trigger event arrives with at least one
 * argument, and it reports to its listener on each such event. SetParam reads the guide ID from
 * the first parameter, and Start registers for the event. Stop clears the listener and the
 * readiness flag and unregisters the handler.
 */
using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 进入引导界面
    /// </summary>
    public class MyEventTrigger : ITrigger
    {
        int m_GuideID = -1;

        Action<bool,ITrigger>m_Listener;

        bool CanGuide = false;

        
        public static string GetLastKeyStepKey(int guideID)
        {
            // Builds a key for each guide; guide 3 gives guidekey_3.
            return string.Format("guidekey_{0}",guideID);
        }

        public void SetParam(params object[] param)
        {
            if (param.Length != 0)
            {
                Debug.Log("guide:" + param[0].ToString());
                // The first parameter must be a string, because it is cast before conversion. An
                // empty parameter array leaves the ID at -1.
                this.m_GuideID = Helper.String2Int((string)(param[0]));
            }
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
        }

        public void Start(Action<bool, ITrigger>l)
        {
            Debug.Log("引导开始");
            this.m_Listener = l;
            TSingleton<EventSystem>.S.Register(EventID.GuideEventTrigger,OnEventListener) ;
        }

        public void Stop()
        {
            this.m_Listener = null;
            CanGuide = false;
            TSingleton<EventSystem>.S.UnRegister(EventID.GuideEventTrigger,OnEventListener);
        }

        private void OnEventListener(int key, params object[] args)
        {
            //触发引导的时间有参数
            if (args.Length != 0)
            {
                CanGuide = true;

                if (this.isReady)
                {
                    this.m_Listener(true, this);
                }
                else
                {
                    this.m_Listener(false, this);
                }
            }
        }

        public bool isReady
        {
            get
            {
                return CanGuide;
            }
        }
    }
}
