/*
 * Shows a guide over a button. StartGuide sets the localized text, shows the panel and moves the
 * hand along X toward m_EndX in an endless yoyo loop. A click on the button stores a PlayerPrefs
 * flag, FirstGuide for the fruit info guide and SecondGuide for any other type, and then hides the
 * panel.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GuidePanel : MonoBehaviour
    {

       [SerializeField] private Text m_Text;
       [SerializeField] private Transform m_Hand;
        public int m_EndX;

        private GuideType m_GuideType;
        private Button m_Btn;

        /// <summary>
        /// The listener is added to the button on every call and removed from it on its click.
        /// </summary>
        public void StartGuide(string str,Button btn, GuideType gt ) {
            m_GuideType = gt;
            m_Btn = btn;
            gameObject.SetActive(true);
            m_Text.text = TDLanguageTable.Get(str);
            btn.onClick.AddListener(OnBtnClick);
            m_Hand.DOLocalMoveX(m_EndX, 0.7f).SetLoops(-1, LoopType.Yoyo);
        }

        void OnBtnClick() {
            if (m_GuideType == GuideType.FruitInfo)
            {
                PlayerPrefs.SetInt("FirstGuide", 1);
            }
            else {
                PlayerPrefs.SetInt("SecondGuide", 1);
            }
          
            m_Btn.onClick.RemoveListener(OnBtnClick);
            gameObject.SetActive(false) ;
        }
    }
}
