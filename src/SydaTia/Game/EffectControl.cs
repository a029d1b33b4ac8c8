using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	/// <summary>
	/// Entry point of the game's effects; EffectMgr spawns and recycles them.
	/// </summary>
	public class EffectControl : TMonoSingleton<EffectControl>
	{
		public void InitMgr()
		{
			TSingleton<EffectMgr>.S.Init();
		}

		// The effect goes under the tree's plot, since the tree itself returns to the pool.
		public void PlayHarvestFruitEffect(int count, Transform tree, TreeType treeType)
		{
			Log.i("Harvest " + count + " " + treeType);
			TSingleton<EffectMgr>.S.SpawnTreeHarvestEffect(tree.position, tree.parent);
		}
	}
}
