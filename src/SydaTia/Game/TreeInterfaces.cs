using UnityEngine;

namespace SydaTia.Game
{
	// Something the owner ticks and releases.
	public interface IEntityController
	{
		void Init();
		void Release();
		void Update();
		void Reset();
	}

	// One tree: type, state, model, growth, view and ground.
	public interface ITreeController : IEntityController
	{
		TreeModel GetModel();
		IGrowWay GetGrowWay();
		float GetPlantTime();
		TreeState GetTreeState();
		TreeType GetTreeType();
		TreeItem GetView();
		IGroundView GetGround();
		void PauseGrowth();
		void ResumeGrowth();
		void SetTreeState(TreeState treeState);
		void GrowFinished();
	}

	public interface ITreeView
	{
		ITreeController GetTreeController();
	}

	// A plot a tree is planted on; its name is the save key.
	public interface IGroundView
	{
		void OnReset();
		bool IsCanPlant();
		void PlantTree(ITreeController treeItem, TreeState treeState = TreeState.Normal);
		Transform MyTransform();
		ITreeController GetTreeController();
		string GetGroundName();
		void ShovelGround();
	}

	// How a tree grows and when it may fall sick.
	public interface IGrowWay
	{
		void Init(ITreeController controller);
		int GetGrowTime();
		void SetGrowTime(int growTime);
		bool IsCanHarvest();
		bool IsCanSick();
		void SetAlwaysNotSick(bool isAlwaysNotSick);
		void PauseGrow();
		void ResumeGrow();
		void Update();
	}

	public interface ITreeFactory
	{
		ITreeController CreateTree(TreeType treeType, TreeItem treeItem, IGroundView ground, int remainTime = 0);
	}

	// Table data of one tree type.
	public interface ITreeDataWrapper
	{
		float GetGrowthTime();
		int GetRewardCount();
		TreeType GetTreeType();
	}
}
