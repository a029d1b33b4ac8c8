/*
 * Holds one row of the "RewardWheel" table as an ID, a reward type string and two integer values.
 * ReadRow fills these from a DataStreamReader through the column-to-field array that the loader
 * derives from GetFieldHeadIndex.
 */
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 自动生成类
    /// </summary>
	public class TDRewardWheel
    {	
	    private EInt m_ID = (EInt)0; 	
        public int iD => (int)m_ID;
		
        private string m_RewardType;

        public string rewardType => m_RewardType;
	    private EInt m_RewardValue = (EInt)0; 	
        public int rewardValue => (int)m_RewardValue;
	    private EInt m_RewardNumber = (EInt)0; 	
        public int rewardNumber => (int)m_RewardNumber;
	
		
        public void Reset()
        {
				
        }
		
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int field_index = 0;
			// Each pass reads one column of the current row, and -1 from MoreFieldOnRow ends the
			// row.
			while((field_index = dataR.MoreFieldOnRow()) != -1)
            {
				// The mapped number chooses the reader call. Case 1 reads a string, and cases 0, 2
				// and 3 read integers.
				switch (filedIndex[field_index])
                {
				case 0://创建的是EInt不属于表定义的类型
				    m_ID = (EInt)dataR.ReadInt();
				    break;
				case 1:
				    m_RewardType = dataR.ReadString();
				    break;
				case 2://创建的是EInt不属于表定义的类型
				    m_RewardValue = (EInt)dataR.ReadInt();
				    break;
				case 3://创建的是EInt不属于表定义的类型
				    m_RewardNumber = (EInt)dataR.ReadInt();
				    break;
				}
			}
        }

		/// <summary>
        /// 字段头索引
        /// </summary>	
        public static System.Collections.Generic.Dictionary<string, int> GetFieldHeadIndex()
		{
		    // These four numbers are the case labels in ReadRow, so the two must change together.
		    System.Collections.Generic.Dictionary<string, int> dic = new System.Collections.Generic.Dictionary<string, int>(4);
			dic.Add("ID", 0);
			dic.Add("RewardType", 1);
			dic.Add("RewardValue", 2);
			dic.Add("RewardNumber", 3);
			return dic;
		}
		
    }
}
