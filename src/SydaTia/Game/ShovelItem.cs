/*
 * Drag handler for the shovel: on drop it removes the tree under the pointer, whether the pointer
 * ended on its ground or on the tree itself, then puts the shovel back at its starting position.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SydaTia.Game
{
	public class ShovelItem : DropItemBase
    {
		public override void OnEndDrag(PointerEventData eventData)
		{
			GameObject target = eventData.pointerEnter;

			if (target != null)
			{
				// The tag decides which component is read: "Land" objects give a ground view,
				// "Tree" objects a tree view.
				if (target.tag.Equals("Land"))
				{
					IGroundView view = target.GetComponent<IGroundView>();

					if (view != null)
					{
						// IsCanPlant false means the ground holds a tree, so the ground is
						// shoveled and its tree recycled.
						if (!view.IsCanPlant())
						{
							view.ShovelGround();
							TSingleton<TreeMgr>.S.RecycleTree(view.GetTreeController());
							Debug.Log("有种树，清除");
						}
						else
						{
							Debug.Log("没有种树");
						}
					}
				}
				else if (target.tag.Equals("Tree"))
				{
					ITreeView view = target.GetComponent<ITreeView>();

					if (view != null)
					{
						TSingleton<TreeMgr>.S.RecycleTree(view.GetTreeController());
						Debug.Log("碰到树，清除");
					}
				}
			}
			ResetToOriginPos();
			
			// Turns raycasting on again so the shovel image takes pointer input once more.
			selfImg.raycastTarget = true;
		}
    }
}
