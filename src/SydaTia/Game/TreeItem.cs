/*
 * Drives the on-screen view of one planted tree and turns taps on it into harvesting or curing.
 * Init binds the controller, sizes the growth slider from the model and wires the buttons. The
 * controller then pushes progress through OnUpdate, state changes through UpdateBufferView and
 * maturity through GrowedFinished. A tap harvests when the grow way allows it; otherwise it cures
 * a non-normal state by spending the matching tool. Harvesting pays fruit, doubled while TreeMgr
 * reports double income, and hands the controller back to TreeMgr for recycling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class TreeItem : MonoBehaviour, ITreeView, IPointerClickHandler {
	    [SerializeField] private Button selfBtn;
        [SerializeField] private GameObject m_ShuMiaoImg;
        [SerializeField] private Image m_TreeImg;
        [SerializeField] private Slider m_ProgressSlider;
        public GameObject m_LackWater;
        public Text m_LackWaterText;
        public GameObject m_LackFertilizer;
        public Text m_LackFertilizerText;
        public GameObject m_Pests;
        public Text m_PeestsText;
        public GameObject m_FruitObj;
        public Image m_FuritImg;
        [SerializeField]
        private GameObject m_ShuiHu;
        [SerializeField]
        private GameObject m_Fertilizer;
        [SerializeField]
        private GameObject m_ShaChongJi;
        [SerializeField] private Button m_NegativeBtn;
        [SerializeField]
        private Button m_HarvestBtn;
        private ITreeController m_TreeController;

        public void Init(ITreeController controller)
        {
	        // The controller must be stored first, because UpdateBufferView below reads it back
	        // through GetTreeController to pick the fruit sprite.
	        m_TreeController = controller;
            m_ShuMiaoImg.SetActive(true);
            m_TreeImg.gameObject.SetActive(false);
            m_ProgressSlider.minValue = 0.0f;
            // The slider spans 0 to the model's growth time, and OnUpdate writes the grow way's
            // elapsed time, so with a growth time of 60 a value of 30 fills it halfway.
            m_ProgressSlider.maxValue = controller.GetModel().GetGrowthTime();
            OnUpdate(controller.GetGrowWay().GetGrowTime());
            UpdateBufferView(controller.GetTreeState());
            m_LackWaterText.text = TDLanguageTable.Get("UI_Lack_Water_Str");
            m_LackFertilizerText.text = TDLanguageTable.Get("UI_Lack_Fertilizer_Str");
            m_PeestsText.text = TDLanguageTable.Get("UI_Pests_Str");
            // Listeners are cleared before adding because a pooled instance can be initialised
            // again; without this, each reuse would stack another handler on the same button.
            m_NegativeBtn.onClick.RemoveAllListeners();
            m_NegativeBtn.onClick.AddListener(OnNegativeBtnClick);
            m_HarvestBtn.onClick.RemoveAllListeners();
            m_HarvestBtn.onClick.AddListener(OnHarvestBtnClick);
	        selfBtn.onClick.RemoveAllListeners();
	        selfBtn.onClick.AddListener(OnSelfBtnClick);
        }

        private void OnSelfBtnClick()
        {
	        // Harvest takes priority, so a harvestable tree is harvested even if its state is not
	        // Normal.
	        if (m_TreeController.GetGrowWay().IsCanHarvest())
	        {
				HarvestFruit();
	        }
	        else if (m_TreeController.GetTreeState()!=TreeState.Normal)
	        {
		        RemoveNegativeBuff();
	        }
        }

        private void OnHarvestBtnClick()
        {
	        HarvestFruit();
        }

        private void OnNegativeBtnClick()
        {
	        RemoveNegativeBuff();
        }

        public void OnUpdate(float time)
        {
            m_ProgressSlider.value = time;
        }

        public ITreeController GetTreeController()
        {
	        return m_TreeController;
        }

        public void UpdateBufferView(TreeState treeState)
        {
            // HiddenAllObj also hides the fruit object and the tool icons, so calling this after
            // GrowedFinished hides the fruit again.
            HiddenAllObj();
            if (treeState == TreeState.Normal)
            {
                m_NegativeBtn.gameObject.SetActive(false);
                m_HarvestBtn.gameObject.SetActive(true);
                m_FuritImg.sprite = BlackBox.GetFruitIconSpriteByType(GetTreeController().GetTreeType());
            }
            else
            {
                m_NegativeBtn.gameObject.SetActive(true);
                m_HarvestBtn.gameObject.SetActive(false);
                switch (treeState) {
                    case TreeState.LackWater:
                        m_LackWater.SetActive(true);
                        break;
                    case TreeState.LackFertilizer:
                        m_LackFertilizer.SetActive(true);
                        break;
                    // Any non-Normal state other than LackWater and LackFertilizer falls here and
                    // shows the pests icon.
                    default:
                        m_Pests.SetActive(true);
                        break;
                }
            }
        }

        public void GrowedFinished()
        {
            m_ShuMiaoImg.SetActive(false);
            m_TreeImg.sprite = BlackBox.GetTreeIconByType(m_TreeController.GetTreeType());
            m_TreeImg.gameObject.SetActive(true);
            m_FruitObj.SetActive(true);
        }

        void HiddenAllObj()
        {
	        m_LackWater.SetActive(false);
	        m_LackFertilizer.SetActive(false);
	        m_Pests.SetActive(false);
	        m_FruitObj.SetActive(false);
	        m_ShuiHu.SetActive(false);
	        m_Fertilizer.SetActive(false);
	        m_ShaChongJi.SetActive(false);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
	       
        }

        private void HarvestFruit()
        {
	        var treeType = m_TreeController.GetTreeType();
	        var rewardCount = m_TreeController.GetModel().GetRewardCount();
	        // Double income doubles the table's reward, e.g. a reward of 3 pays 6.
	        if (TreeMgr.S.IsDoubleGet)
	        {
		        rewardCount *= 2;
	        }
	        EffectControl.S.PlayHarvestFruitEffect(rewardCount, transform, treeType);
	        GameDataMgr.S.GetFruitData().AddFruitByType(treeType, rewardCount);
	        // Recycling comes last, after the effect and the fruit data have used this tree's type
	        // and transform.
	        TreeMgr.S.RecycleTree(m_TreeController);
        }

        private void RemoveNegativeBuff()
        {
	        // The state's integer value is reused as a tool type, so this relies on
	        // ToolsData.ToolsType numbering matching TreeState.
	        var treeState = (int) m_TreeController.GetTreeState();
	        if (GameDataMgr.S.GetToolsData().UseToolByType((ToolsData.ToolsType) treeState))
	        {
		        // The old state was captured above, so the branches below still see the original
		        // problem after the reset to Normal.
		        m_TreeController.SetTreeState(TreeState.Normal);
		        if (treeState == (int)TreeState.LackWater)
		        {
			        m_ShuiHu.SetActive(true);
			        base.StartCoroutine(HideToolsObj(m_ShuiHu));
		        }
		        else if (treeState == (int) TreeState.LackFertilizer)
		        {
			        m_Fertilizer.SetActive(true);
			        base.StartCoroutine(HideToolsObj(m_Fertilizer));
		        }
		        else if (treeState == (int) TreeState.Pests)
		        {
			        m_ShaChongJi.SetActive(true);
			        base.StartCoroutine(HideToolsObj(m_ShaChongJi));
		        }
		        // Integer Random.Range excludes its upper bound, so this awards 1 to 3 experience.
		        var exAmount = UnityEngine.Random.Range(1, 4);
		        GameDataMgr.S.GetPlayerInfoData().AddExperience(exAmount);
	        }
			else 
			{
				// With no tool left to use, the panel for adding tools opens with the problem
				// state as its argument.
				UIMgr.S.OpenTopPanel<UIID>(UIID.AddToolsPanel, null, treeState, 0);
			}
        }

        private IEnumerator HideToolsObj(GameObject obj)
        {
	        // The tool icon stays visible for one second before it is hidden again.
	        yield return new WaitForSeconds(1.0f);
	        obj.SetActive(false);
        }
    }
}
