/*
 * A table row with one Id column: ReadRow stores the value under field number 0 from
 * GetFieldHeadIndex, and id casts the stored EInt back to int.
 */
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 自动生成类
    /// </summary>
	public class TDGuideSpeed
    {	
	    /// <summary>
	    /// Stays 0 when the file has no Id column.
	    /// </summary>
	    private EInt m_Id = (EInt)0; 	
        public int id => (int)m_Id;
	
        public void Reset()
        {
				
        }
		
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int field_index = 0;
			while((field_index = dataR.MoreFieldOnRow()) != -1)
            {
				switch (filedIndex[field_index])
                {
				case 0:
				    m_Id = (EInt)dataR.ReadInt();
				    break;
				}
			}
        }

        public static System.Collections.Generic.Dictionary<string, int> GetFieldHeadIndex()
		{
		    System.Collections.Generic.Dictionary<string, int> dic = new System.Collections.Generic.Dictionary<string, int>(1);
			dic.Add("Id", 0);
			return dic;
		}
    }
}
