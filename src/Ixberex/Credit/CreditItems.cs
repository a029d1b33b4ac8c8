using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
	/// <summary>A wheel reward that is not a tool; the creditWheel table names the handler of each slice.</summary>
	public abstract class CreditWheelHandler
	{
		protected abstract string missionId { get; }

		/// <summary>The coins of the slice go through the server, which answers with the verified mission.</summary>
		public virtual void Handle(int amount, int rewardId)
		{
			TSingleton<CreditServerMgr>.S.MissionSubmit(missionId, amount, 0, 1);
		}
	}

	public class WheelDaily1Handler : CreditWheelHandler
	{
		protected override string missionId => Define.Wheel_Daily_1;
	}

	public class WheelDaily3Handler : CreditWheelHandler
	{
		protected override string missionId => Define.Wheel_Daily_3;
	}

	public class WheelDaily5Handler : CreditWheelHandler
	{
		protected override string missionId => Define.Wheel_Daily_5;
	}

	/// <summary>One slice of the prize wheel.</summary>
	public class CreditWheelItemBase : MonoBehaviour
	{
		[SerializeField] protected Text m_TxtTips;
		[SerializeField] protected Image m_ImgIcon;

		public void UpdateItem(AbstractPanel panel, TDCreditWheel data, int index)
		{
			m_TxtTips.text = data.tips;
			m_ImgIcon.sprite = Resources.Load<Sprite>(data.desIcon);
		}
	}

	/// <summary>One reward of the jackpot draw (table drawItem).</summary>
	public class CreditDrawItemBase : MonoBehaviour
	{
		[SerializeField] protected Text m_TxtAmount;
		[SerializeField] protected Image m_ImgIcon;

		public void Init(AbstractPanel panel, int index, bool isTest)
		{
			TDDrawItem data = TDDrawItemTable.GetData(index);
			m_TxtAmount.text = "x" + data.amount;
			m_ImgIcon.sprite = Resources.Load<Sprite>(data.rwdIcon);
		}
	}

	/// <summary>One prize of the player's prize list (table creditPrize).</summary>
	public class CreditActPrizeItemBase : MonoBehaviour
	{
		[SerializeField] protected Text m_TxtName;

		public void InitItem(int id)
		{
			m_TxtName.text = TDCreditPrizeTable.GetData(id).name;
		}
	}

	/// <summary>One credit task or achievement; its button submits the mission.</summary>
	public class CreditTaskItemBase : MonoBehaviour
	{
		[SerializeField] protected Text m_TxtName;
		[SerializeField] protected Text m_TxtPt;
		[SerializeField] protected Button m_BtnClaim;
		protected CreditTaskRecord m_Record;

		public void UpdateItem(AbstractPanel panel, CreditTaskRecord record, int index)
		{
			m_Record = record;
			m_BtnClaim.onClick.RemoveAllListeners();
			m_BtnClaim.onClick.AddListener(OnClickClaim);
			UpdateItem(panel, index);
		}

		public void UpdateItem(AbstractPanel panel, int index)
		{
			m_TxtName.text = m_Record.name;
			m_TxtPt.text = m_Record.pt.ToString();
			m_BtnClaim.interactable = !m_Record.rewarded;
		}

		void OnClickClaim()
		{
			TSingleton<CreditServerMgr>.S.MissionSubmit(m_Record.missionId);
		}
	}

	/// <summary>One withdraw choice; its Toggle sits on the same object.</summary>
	public class CreditWithdrawItemBase : MonoBehaviour
	{
		[SerializeField] protected Text m_TxtCash;
		public int needPt;
		public int index;

		// The prefab's first choice starts selected.
		void Awake()
		{
			if (transform.GetSiblingIndex() == 0)
			{
				GetComponent<Toggle>().isOn = true;
			}
		}

		public void UpdateItem(int idx, TDCreditWithdraw item)
		{
			index = idx;
			needPt = item.needPt;
			m_TxtCash.text = item.cash + "元";
		}
	}
}
