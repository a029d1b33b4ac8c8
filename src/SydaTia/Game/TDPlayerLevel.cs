/*
 * Holds one row of the "PlayerLevel" table: level, upgrade experience, reward value and unlock
 * fruit, all stored as EInt and exposed as int. ReadRow fills them column by column, using the
 * array that the loader builds from GetFieldHeadIndex.
 */
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 自动生成类
    /// </summary>
	public class TDPlayerLevel
    {	
	    private EInt m_Level = (EInt)0; 	
        public int level => (int)m_Level;
	    private EInt m_UpgradeExperience = (EInt)0; 	
        public int upgradeExperience => (int)m_UpgradeExperience;
	    private EInt m_RewardValue = (EInt)0; 	
        public int rewardValue => (int)m_RewardValue;
	    private EInt m_UnlockFruit = (EInt)0; 	
        public int unlockFruit => (int)m_UnlockFruit;
	
		
        public void Reset()
        {
				
        }
		
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int field_index = 0;
			// Reading continues until MoreFieldOnRow returns -1, which marks the end of the row.
			while((field_index = dataR.MoreFieldOnRow()) != -1)
            {
				// The switch works on the header's number from GetFieldHeadIndex, not on the raw
				// column position.
				switch (filedIndex[field_index])
                {
				case 0://创建的是EInt不属于表定义的类型
				    m_Level = (EInt)dataR.ReadInt();
				    break;
				case 1://创建的是EInt不属于表定义的类型
				    m_UpgradeExperience = (EInt)dataR.ReadInt();
				    break;
				case 2://创建的是EInt不属于表定义的类型
				    m_RewardValue = (EInt)dataR.ReadInt();
				    break;
				case 3://创建的是EInt不属于表定义的类型
				    m_UnlockFruit = (EInt)dataR.ReadInt();
				    break;
				}
			}
        }

		/// <summary>
        /// 字段头索引
        /// </summary>	
        public static System.Collections.Generic.Dictionary<string, int> GetFieldHeadIndex()
		{
		    // The header names must match the file's column titles, and the numbers must match the
		    // cases in ReadRow.
		    System.Collections.Generic.Dictionary<string, int> dic = new System.Collections.Generic.Dictionary<string, int>(4);
			dic.Add("Level", 0);
			dic.Add("UpgradeExperience", 1);
			dic.Add("RewardValue", 2);
			dic.Add("UnlockFruit", 3);
			return dic;
		}
		
    }
}
