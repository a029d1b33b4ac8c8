/*
 * Holds one row of the "OrderForm" table as four values filled by ReadRow from a DataStreamReader.
 * GetFieldHeadIndex maps each header name to the case number that ReadRow switches on. The loader
 * therefore turns that map into an index array first, then calls ReadRow once per row with it.
 */
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 自动生成类
    /// </summary>
	public class TDOrderForm
    {	
	    private EInt m_OrderID = (EInt)0; 	
        public int orderID => (int)m_OrderID;
		
        private string m_OrderFruitType;

        public string orderFruitType => m_OrderFruitType;
	    private EInt m_OrderReward = (EInt)0; 	
        public int orderReward => (int)m_OrderReward;
	    private EInt m_OrderExperience = (EInt)0; 	
        public int orderExperience => (int)m_OrderExperience;
	
		
        public void Reset()
        {
				
        }
		
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int field_index = 0;
			// MoreFieldOnRow gives the next column position on the current row, or -1 when the row
			// ends, which stops the loop.
			while((field_index = dataR.MoreFieldOnRow()) != -1)
            {
				// The column position is translated through filedIndex, so the file's column order
				// need not match the order here. If OrderReward were the first column, position 0
				// would map to case 2.
				switch (filedIndex[field_index])
                {
				case 0://创建的是EInt不属于表定义的类型
				    m_OrderID = (EInt)dataR.ReadInt();
				    break;
				case 1:
				    m_OrderFruitType = dataR.ReadString();
				    break;
				case 2://创建的是EInt不属于表定义的类型
				    m_OrderReward = (EInt)dataR.ReadInt();
				    break;
				case 3://创建的是EInt不属于表定义的类型
				    m_OrderExperience = (EInt)dataR.ReadInt();
				    break;
				}
			}
        }

		/// <summary>
        /// 字段头索引
        /// </summary>	
        public static System.Collections.Generic.Dictionary<string, int> GetFieldHeadIndex()
		{
		    // The values 0 to 3 must match the case labels in ReadRow. A renamed header or a
		    // changed number here would leave that field at its default.
		    System.Collections.Generic.Dictionary<string, int> dic = new System.Collections.Generic.Dictionary<string, int>(4);
			dic.Add("OrderID", 0);
			dic.Add("OrderFruitType", 1);
			dic.Add("OrderReward", 2);
			dic.Add("OrderExperience", 3);
			return dic;
		}
		
    }
}
