/*
 * Drives start-up and the per-frame loop of the game scene. InitGameplay requests a splash ad and
 * starts the Init coroutine. Init sets up data and asset preloading, reports loading progress over
 * several frames, and registers the quit, pause and focus handlers. It then starts the
 * offline-time timer, checks for an offline reward, initialises trees and finally sets
 * m_IsLoadingBarFinished. Update waits for that flag and for the preloader, switches to the main
 * panel once, and from then on ticks the tree and ground managers. Pausing stamps the offline time
 * and resuming pays the offline reward, so time in the background counts like time with the app
 * closed.
 */
using System.Collections;
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SydaTia.Game
{
    public class GameplayMgr : TMonoSingleton<GameplayMgr>
    {
        #region 实例数据
        [SerializeField] private Transform m_EntityRoot;
        [SerializeField] private List<GroundItem> m_GroundList;
        #endregion
        
        private int m_GameplaySecTimer = -1;
        private int m_GameplayMinuteTimer;
        private bool m_IsLoadingBarFinished;
        /// <summary>
        /// Set once when preloading finishes; it switches Update from waiting to ticking.
        /// </summary>
        private bool m_IsGameStart=false;
        
        public Transform EntityRoot
        {
            get => m_EntityRoot;
            set => m_EntityRoot = value;
        }
        
        private MonoBehaviour m_Mono = null;
        public MonoBehaviour Mono
        {
            set => m_Mono = value;
            get => m_Mono;
        }
        
        public static bool isCheatingMode = true;
        public static bool isTapTapPackage = true;
        
        public void InitGameplay()
        {
            TSingleton<AdsMgr>.S.ShowSplashAD("");
            // GetComponent<MonoBehaviour> returns the first MonoBehaviour on this object, which
            // can be this manager itself.
            m_Mono = GetComponent<MonoBehaviour>();
            StartCoroutine(Init());
            TMonoSingleton<CreditMgr>.S.InitInfo();
            TMonoSingleton<CreditMgr>.S.Init(null);
        }
        
        private IEnumerator Init()
        {
            TSingleton<GameDataMgr>.S.Init();
            TSingleton<AssetPreloaderMgr>.S.Init();
            // Four sends of 0.2 are spread across frames with yield return null, so the loading
            // bar can redraw between steps.
            TSingleton<EventSystem>.S.Send(EventID.OnUpdateLoadProgress, 0.2f);
            yield return null;
            TSingleton<EventSystem>.S.Send(EventID.OnUpdateLoadProgress, 0.2f);
            yield return null;
            TSingleton<EventSystem>.S.Send(EventID.OnUpdateLoadProgress, 0.2f);
            yield return null;
            TMonoSingleton<AudioMgr>.S.OnSingletonInit();
            // These handlers are registered only after data init. A pause before this point
            // neither stamps nor rewards offline time.
            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationQuit, ApplicationQuit);
            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationPauseChange, OnGamePauseChange);
            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationFocusChange, OnGameFocusChange);
            GameMgr.S.StartGuide();
            TSingleton<EventSystem>.S.Send(EventID.OnUpdateLoadProgress, 0.2f);
            yield return null;
            TMonoSingleton<EffectControl>.S.InitMgr();
            
            TSingleton<RemoteConfigMgr>.S.StartChecker(null);
            
            // Re-stamps the offline time from a timer, so the stamp stays recent even if the app
            // ends without a pause event.
            TMonoSingleton<Timer>.S.Post2Really(x =>
            {
                TSingleton<GameDataMgr>.S.GetGameData().SetLastOfflineTime();
            },10,-1);

            // Reads the stamp left by the previous session, so it must run before the timer or a
            // pause overwrites it with the current time.
            CalOfflineReward();
            TSingleton<TreeMgr>.S.Init();

            // Update does nothing until this flag is set.
            m_IsLoadingBarFinished = true;
        }

        public void SetAllGround(List<GroundItem> itemList)
        {
            m_GroundList = itemList;
        }

        public List<IGroundView> GetAllGroundList()
        {
            List<IGroundView> groundList = new List<IGroundView>();
            // Builds a new list typed by the interface, so callers may change the result without
            // touching m_GroundList.
            for (int i = 0; i < m_GroundList.Count; i++)
            {
                groundList.Add(m_GroundList[i]);
            }
            return groundList;
        }
        
        private void CalOfflineReward()
        {
            double time = TSingleton<GameDataMgr>.S.GetGameData().GetTotalOfflineTime();
            // Absences under OFFLINE_MIN_TIME seconds (30 minutes) give nothing.
            if (time < Define.OFFLINE_MIN_TIME)
            {
                return;
            }
            
            // The strategy's reward is truncated toward zero to an int; a result of 0 or less
            // opens no panel.
            int coinNum = (int)TSingleton<OfflineRewardMgr>.S.OfflineRewardStrategy.GetReward(time);
            
            if(coinNum >0)
            {
                // The panel receives the coin count and the elapsed seconds as its arguments.
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.OfflinePanel, null, coinNum, time);
            }
        }     
        
        /// <summary>
        /// args[0] is true when the application is entering pause and false when it resumes.
        /// </summary>
        private void OnGamePauseChange(int key, params object[] args)
        {
            if ((bool) args[0])
            {
                TSingleton<TimeUpdateMgr>.S.Pause();
                // Marks when the app went into the background, so the resume branch can measure
                // the absence.
                TSingleton<GameDataMgr>.S.GetGameData().SetLastOfflineTime();
            }
            else
            {
                TSingleton<TimeUpdateMgr>.S.Resume();
                CalOfflineReward();
            }
        }

        private void OnGameFocusChange(int key, params object[] args)
        {
            // Saving happens only when focus is lost; regaining focus does nothing.
            if ((bool) args[0])
            {
                return;
            }
            TSingleton<GameDataMgr>.S.Save();
        }
        
        private void ApplicationQuit(int key, params object[] args)
        {
        }

        private void Update()
        {
            if (!m_IsLoadingBarFinished)
            { 
                return;
            }

            if (!m_IsGameStart)
            {
                // Play starts only when both the loading coroutine and the asset preloader are
                // done. The panel swap and timer start happen once, since nothing here clears
                // m_IsGameStart.
                if (TSingleton<AssetPreloaderMgr>.S.IsPreloaderDone())
                {
                    m_IsGameStart = true;
                    TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.LogoPanel);
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MainPanel);
                    TSingleton<TimeUpdateMgr>.S.Start();
                    TSingleton<AdEffectHandleMgr>.S.Init();
                }
            }
            else
            {
                TSingleton<TreeMgr>.S.Update();
                TSingleton<GroundMgr>.S.Update();
            }
            
        }
        
        
        
        /// <summary>
        /// Debug keys: U grants 20 of each unlocked fruit type and G grants 100 experience, still
        /// subject to AddExperience's daily cap.
        /// </summary>
        private void FixedUpdate()
        {
            if (Input.GetKeyDown(KeyCode.U))
            {
                List<SeedData.SeedDataItem> itemList = TSingleton<GameDataMgr>.S.GetSeedData().GetUnLockSeed();
                foreach (var x in itemList)
                {
                    TSingleton<GameDataMgr>.S.GetFruitData().AddFruitByType(x.m_SeedType,20);
                }
                
            }
            if (Input.GetKeyDown(KeyCode.G))
            {
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddExperience(100);
            }
        }
    }
}
