/*
 * Wraps the static GameDataHandler.data: each getter reads that field afresh and returns one of
 * its parts, and Save writes through GameDataHandler.
 */
using Ixberex;

namespace SydaTia.Game
{
	/// <summary>
	/// Access to the saved GameData (GameDataHandler's file).
	/// </summary>
	public class GameDataMgr : TSingleton<GameDataMgr>
	{
		public void Init()
		{
			// Needs GameDataHandler.data loaded first, as it reads playerInfoData from it.
			GetGameData().playerInfoData.Init();
		}

		public GameData GetGameData()
		{
			return GameDataHandler.data;
		}

		public PlayerInfoData GetPlayerInfoData()
		{
			return GetGameData().playerInfoData;
		}

		public TreeData GetTreeData()
		{
			return GetGameData().treeData;
		}

		public ToolsData GetToolsData()
		{
			return GetGameData().toolData;
		}

		public FruitData GetFruitData()
		{
			return GetGameData().m_FruitData;
		}

		public SeedData GetSeedData()
		{
			return GetGameData().m_SeedData;
		}

		public void Save()
		{
			GameDataHandler.Save();
		}
	}
}
