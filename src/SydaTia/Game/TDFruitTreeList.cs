/*
 * A row of the fruit tree table: ReadRow fills the ID, growth time, fruit count and name from the
 * columns GetFieldHeadIndex names, and each int property casts its stored EInt back.
 */
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 自动生成类
    /// </summary>
	public class TDFruitTreeList
    {	
	    private EInt m_ID = (EInt)0; 	
        public int iD => (int)m_ID;
	    private EInt m_GrowthTime = (EInt)0; 	
        public int growthTime => (int)m_GrowthTime;
	    private EInt m_FruitNumber = (EInt)0; 	
        public int fruitNumber => (int)m_FruitNumber;
	    private string m_FruitName; 	
        public string fruitName => m_FruitName;
	
        public void Reset()
        {
				
        }
		
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int field_index = 0;
			// Reads fields until MoreFieldOnRow gives -1 at the end of the row.
			while((field_index = dataR.MoreFieldOnRow()) != -1)
            {
				// filedIndex turns a column position into one of these cases; a column missing
				// from the file leaves its field at 0 or null.
				switch (filedIndex[field_index])
                {
				case 0:
				    m_ID = (EInt)dataR.ReadInt();
				    break;
				case 1:
				    m_GrowthTime = (EInt)dataR.ReadInt();
				    break;
				case 2:
				    m_FruitNumber = (EInt)dataR.ReadInt();
				    break;
				case 3:
				    m_FruitName = dataR.ReadString();
				    break;
				}
			}
        }

        public static System.Collections.Generic.Dictionary<string, int> GetFieldHeadIndex()
		{
		    System.Collections.Generic.Dictionary<string, int> dic = new System.Collections.Generic.Dictionary<string, int>(4);
			dic.Add("ID", 0);
			dic.Add("GrowthTime", 1);
			dic.Add("FruitNumber", 2);
			dic.Add("FruitName", 3);
			return dic;
		}
    }
}
