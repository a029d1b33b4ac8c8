/*
 * Plays the skeleton's "animation" clip once on track 0 whenever the O key is pressed.
 */
using Spine.Unity;
using UnityEngine;

namespace SydaTia.Game
{
	public class SpineAnimationTest : MonoBehaviour
    {
			public SkeletonGraphic ani;

			void Start()
			{
				
			}
			
			void Update()
			{
				if (Input.GetKeyDown(KeyCode.O))
				{
					ani.AnimationState.SetAnimation(0, "animation", false);
				}
			}
    }
}
