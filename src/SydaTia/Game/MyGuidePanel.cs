using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	/// <summary>
	/// Highlights the node a guide step points at: args are the node, the step id and, on the
	/// normal layer, the guide method.
	/// </summary>
	public class MyGuidePanel : AbstractPanel
	{
		[SerializeField] private Text m_TargetText;

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);
			var node = args[0] as RectTransform;
			m_TargetText.text = string.Format("Guide {0}: {1}", args[1], node != null ? node.name : "");
		}
	}
}
