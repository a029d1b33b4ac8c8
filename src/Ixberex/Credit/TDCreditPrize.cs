/*
 * Reads the creditPrize table into TDCreditPrize rows holding an int id and a name. Parse resets
 * the dictionary and the list, and reads each row's fields through the column map from
 * GetFieldHeadIndex. OnAddRow keys rows by id and keeps file order in the list. Reload runs Parse
 * again.
 */
namespace Ixberex
{
	using Ixberex;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class TDCreditPrize
	{	
		public void Reset()
		{
		}
		
		public int id
		{
			get
			{
				// The id is stored as EInt and read back by cast to int.
				return (int)this.m_Id;
			}
		}
		
		public string name
		{
			get
			{
				return this.m_Name;
			}
		}
		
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
						// The int read from the file is cast to EInt for storage.
						this.m_Id = (EInt)dataR.ReadInt();
						continue;
					case 1:
						this.m_Name = dataR.ReadString();
						continue;
				}
			}
		}
		
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(2);
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("Name", 1);
			return fieldHeadIndex;
		}
			
		EInt m_Id = (EInt)0;
			
		private string m_Name = null;
	}
	
	public static class TDCreditPrizeTable
	{
		
		private static void CompleteRowAdd(TDCreditPrize tdData)
		{
		}
		
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditPrize");
		
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		static Dictionary<int, TDCreditPrize> m_DataCache = new Dictionary<int, TDCreditPrize>();
		
		static List<TDCreditPrize> m_DataList = new List<TDCreditPrize>();
		
		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			
			DataStreamReader dataR = new DataStreamReader(fileData);
			
			int rowCount = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDCreditPrize.GetFieldHeadIndex());
			
			for (int i = 0; i < rowCount; i++)
			{
				TDCreditPrize tdData = new TDCreditPrize();
				tdData.ReadRow(dataR, filedIndex);
				OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
			}
			
			Log.i(string.Format("Parse Success {0}", "TDCreditPrize"));
			
		}
		
		private static void OnAddRow(TDCreditPrize memberInstance)
		{
			int key = memberInstance.id;
			// A repeated id keeps the first row, and the later one is logged and skipped.
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDCreditPrizeTable Id already exists {0}", key));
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
		
		public static List<TDCreditPrize> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		/// <summary>
		/// Returns null and logs a warning for an unknown id. CreditActPrizeItemBase reads .name
		/// from the result directly.
		/// </summary>
		public static TDCreditPrize GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDCreditPrize", key));
			return null;
		}
	}
}
