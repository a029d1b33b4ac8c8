/*
 * Collects panel helpers used across the game: opening the rating request, ad panels and guide
 * panels, closing a fixed set of animated panels, finding sprites and hiding the main panel's
 * root. The rating request is gated by a stored flag and by m_IsHaveOnlyPanel; while that field is
 * set, the action is queued instead of run. OnSingletonInit must run before these methods, since
 * it creates the sprite handler and the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Ixberex;
using TaurusXAdSdk.Api;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class UIMgrExtend : TSingleton<UIMgrExtend>
    {
        private SpritesHandler m_SprHandler;
        public Queue<Action>   m_WaitForShowPanelQueue;
        public bool            m_IsHaveOnlyPanel;
        public override void OnSingletonInit() {
            base.OnSingletonInit();
            m_SprHandler          = new SpritesHandler();
            m_WaitForShowPanelQueue   = new Queue<Action>();
        }

        public void OpenRatePanel() {
            
            // A stored HasRate value of 1 skips the request entirely.
            if (PlayerPrefs.GetInt("HasRate") == 1) return;
            Action action = () => {
                RateMgr.S.RequestReview();
                TryAnimeCloseAdPanel();
                // Once the request has run, the flag stays set, so later calls only enqueue their
                // action.
                m_IsHaveOnlyPanel = true;
            };
            
            if (m_IsHaveOnlyPanel)
            {
                m_WaitForShowPanelQueue.Enqueue(action);
            }
            else action?.Invoke();
        }

        public void OpenAdDynamicShowPanel(AdType adType,int showplaceid,object param = null)
        {
            if (param != null)
            {
                UIMgr.S.OpenPanel(UIID.AdDynamicShowPanel, adType, showplaceid, param);
            }
            else
            {
                UIMgr.S.OpenPanel(UIID.AdDynamicShowPanel, adType, showplaceid);
            }
           
        }
        public void OpenAdStaticShowPanel(AdType adType)
        {
            // Only AutoDoubleSummon and DoubleIncome open the static ad panel; any other type is
            // just logged.
            switch (adType)
            {
                case AdType.AutoDoubleSummon:
                    UIMgr.S.OpenPanel(UIID.AdStaticShowPanel, adType);
                    break;
                case AdType.DoubleIncome:
                    UIMgr.S.OpenPanel(UIID.AdStaticShowPanel, adType);
                    break;
                default:
                    Log.e("静态广告没有"+adType);
                    break;
            }
        }

        public Sprite FindSprite(ResLoader loader,string assetName, string spriteName)
        {
            //直接用iconname 加载，图集名和图片名一样
            Sprite sprite = loader.LoadSync(spriteName) as Sprite;
            // When no sprite has the name directly, the atlas named by assetName is loaded and
            // searched; a missing atlas makes this return null.
            if (sprite == null)
            {
                //如果找不到，就加载图集名，并把图片都加到m_SprHandler
                var data = loader.LoadSync(assetName) as SpritesData;
                if (data != null)
                {
                    m_SprHandler.SetData(new SpritesData[] { data });
                    sprite = m_SprHandler.FindSprite(spriteName);
                }
            }

            return sprite;
        }

        public void TryAnimeCloseAdPanel()
        {
            TryClosePanel(UIID.AdDynamicShowPanel);
            TryClosePanel(UIID.AdStaticShowPanel);
            TryClosePanel(UIID.SettingPanel);
            TryClosePanel(UIID.OfflinePanel);
        }

        void TryClosePanel(UIID panelid) {
            // Panels that are not open, or are not animated panels, are skipped.
            AbstractAnimPanel panel = UIMgr.S.FindPanel(panelid) as AbstractAnimPanel;
            if (panel!= null)
            {
                panel.HideSelfWithAnim();
            }
        }

        public void OpenMyGuidePanel(RectTransform rect,int ID,bool istop = true) {
            // A top guide panel gets a null first argument before the rect and ID, while the
            // regular one gets GuideMethod.NoMessage instead.
            if(istop) UIMgr.S.OpenTopPanel<UIID>(UIID.MyGuidePanel, null, rect, ID);
            else UIMgr.S.OpenPanel<UIID>(UIID.MyGuidePanel, rect, ID,GuideMethod.NoMessage);
        }


        public void OpenGuideTipsPanel(string[] textStrings, Action callBack, Vector3 position ) {
            UIMgr.S.OpenTopPanel<UIID>(UIID.MyGuideTipsPanel, null, textStrings, callBack, position);
        }

        public bool m_IsShowFloatMessage = true;
        public void HideMainPanel (bool Active = false) {
            (UIMgr.S.FindPanel(UIID.MainGamePanel) as MainGamePanel).transform.Find("MainRoot").gameObject.SetActive(Active);
            // The float message flag mirrors whether the main root is visible.
            m_IsShowFloatMessage = Active;
        }

    }

    
}
