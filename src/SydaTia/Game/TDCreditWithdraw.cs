/*
 * Loads the "creditWithdraw" table, with three columns (id, cash, needPt), into TDCreditWithdraw
 * rows keyed by id. Parse clears the caches and walks the rows. ReadRow uses the column-to-case
 * array built from GetFieldHeadIndex. A duplicate id is logged and skipped, and GetData warns and
 * returns null for an unknown id.
 */
namespace SydaTia.Game
{
	using Ixberex;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class TDCreditWithdraw
	{	
		public void Reset()
		{
		}
		
		public int id
		{
			get
			{
				return (int)this.m_Id;
			}
		}
		
		/// <summary>
		/// Cash is kept as a string, exactly as the table has it.
		/// </summary>
		public string cash
		{
			get
			{
				return this.m_Cash;
			}
		}
		
		public int needPt
		{
			get
			{
				return (int)this.m_NeedPt;
			}
		}
		
		/// <summary>
		/// Stops at -1 from MoreFieldOnRow. Fields whose column is absent keep 0 or null.
		/// </summary>
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int fieldIndex = 0;
			while(true)
			{
				fieldIndex = dataR.MoreFieldOnRow();
				if (fieldIndex == -1)
				{
					break;
				}
				switch(filedIndex[fieldIndex])
				{
					case 0:
						this.m_Id = (EInt)dataR.ReadInt();
						continue;
					case 1:
						this.m_Cash = dataR.ReadString();
						continue;
					case 2:
						this.m_NeedPt = (EInt)dataR.ReadInt();
						continue;
				}
			}
		}
		
		/// <summary>
		/// Keys must match the header text, and the values must match the cases in ReadRow.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(3);
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("Cash", 1);
			fieldHeadIndex.Add("NeedPt", 2);
			return fieldHeadIndex;
		}
			
		EInt m_Id = (EInt)0;
			
		private string m_Cash = null;
			
		/// <summary>
		/// NeedPt is stored as an EInt and cast back to int by its getter.
		/// </summary>
		EInt m_NeedPt = (EInt)0;
	}
	
	public static class TDCreditWithdrawTable
	{
		
		private static void CompleteRowAdd(TDCreditWithdraw tdData)
		{
		}
		
		/// <summary>
		/// Links Parse to the table name "creditWithdraw" for whichever loader uses this metadata.
		/// </summary>
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditWithdraw");
		
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		static Dictionary<int, TDCreditWithdraw> m_DataCache = new Dictionary<int, TDCreditWithdraw>();
		
		static List<TDCreditWithdraw> m_DataList = new List<TDCreditWithdraw>();
		
		public static void Parse(byte[] fileData)
		{
			// Clears both stores before reading, so Reload fully replaces the contents.
			m_DataCache.Clear();
			m_DataList.Clear();
			
			DataStreamReader dataR = new DataStreamReader(fileData);
			
			int rowCount = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDCreditWithdraw.GetFieldHeadIndex());
			
			for (int i = 0; i < rowCount; i++)
			{
				TDCreditWithdraw tdData = new TDCreditWithdraw();
				tdData.ReadRow(dataR, filedIndex);
				OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
			}
			
			Log.i(string.Format("Parse Success {0}", "TDCreditWithdraw"));
			
		}
		
		private static void OnAddRow(TDCreditWithdraw memberInstance)
		{
			int key = memberInstance.id;
			// The first row with a given id wins, and the later duplicate is not added to either
			// store.
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDCreditWithdrawTable Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
		
		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}
		
		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}
		
		/// <summary>
		/// The live list is returned in file order, not a copy.
		/// </summary>
		public static List<TDCreditWithdraw> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		/// <summary>
		/// Warns and returns null for a missing id instead of throwing.
		/// </summary>
		public static TDCreditWithdraw GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDCreditWithdraw", key));
			return null;
		}
	}
}
