using SydaTia.Game;
using UnityEngine;

namespace Ixberex
{
	/// <summary>
	/// Finds a node of an open panel by "PanelName/seg/seg...": each segment is the nearest active
	/// descendant of that name, "*" the first active child.
	/// </summary>
	public class UINodeFinder : IUINodeFinder
	{
		private string[] m_Path;

		public UINodeFinder(string path)
		{
			m_Path = path.Split('/');
		}

		public Transform FindNode(bool search)
		{
			AbstractPanel panel = TMonoSingleton<UIMgr>.S.FindPanel(m_Path[0].GetStringEnum<UIID>());
			Transform node = panel != null ? panel.transform : null;
			for (int i = 1; i < m_Path.Length && node != null; i++)
			{
				node = FindChild(node, m_Path[i]);
			}
			return node;
		}

		// Breadth first, so the shallowest match wins.
		private static Transform FindChild(Transform root, string name)
		{
			var queue = new System.Collections.Generic.Queue<Transform>();
			queue.Enqueue(root);
			while (queue.Count > 0)
			{
				Transform t = queue.Dequeue();
				for (int i = 0; i < t.childCount; i++)
				{
					Transform c = t.GetChild(i);
					if (!c.gameObject.activeInHierarchy)
					{
						continue;
					}
					if (name == "*" ? t == root : c.name == name)
					{
						return c;
					}
					queue.Enqueue(c);
				}
			}
			return null;
		}
	}
}
