/*
 * A trigger that becomes ready when the OnTaskComleShow event arrives: Start stores the listener
 * and registers for that event, each event sets the ready flag and reports to the listener, and
 * Stop clears the flag and the listener and unregisters.
 */
using Ixberex;

namespace SydaTia.Game {
    public class FirstTaskTrigger : ITrigger
    {
        private System.Action<bool, ITrigger> m_Listener;
        private bool m_CanStart;

        public bool isReady
        {
            get
            {
                if (m_CanStart)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public void SetParam(object[] param)
        {
        }

        public void Start(System.Action<bool, ITrigger> l)
        {
            m_Listener = l;
            TSingleton<EventSystem>.S.Register(EventID.OnTaskComleShow, OnEventListener);
        }

        void OnEventListener(int key, object[] param)
        {
            m_CanStart = true;
            // m_CanStart was set on the line above, so this branch always reports true.
            if (isReady)
            {
               m_Listener(true, this);
            }
            else
            {
                m_Listener(false, this);
            }
        }

        public void Stop()
        {
            m_CanStart = false;
            m_Listener = null;
            TSingleton<EventSystem>.S.UnRegister(EventID.OnTaskComleShow, OnEventListener);
        }
    }
}
