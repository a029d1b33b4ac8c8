/*
 * Loads the creditJPTask table into TDCreditJPTask rows with a string id and a name, keyed by id.
 * Parse clears the dictionary and the list, maps file columns to fields through GetFieldHeadIndex,
 * and reads rows in order. Reload calls Parse, so a reload replaces every row.
 */
namespace Ixberex
{
	using Ixberex;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class TDCreditJPTask
	{	
		public void Reset()
		{
		}
		
		public string id
		{
			get
			{
				return this.m_Id;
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
				// A return value of -1 ends the row. Any other value is the column's position in
				// the file.
				fieldIndex = dataR.MoreFieldOnRow();
				if (fieldIndex == -1)
				{
					break;
				}
				// The column position is turned into this class's field number: 0 is Id, 1 is
				// Name.
				switch(filedIndex[fieldIndex])
				{
					case 0:
						this.m_Id = dataR.ReadString();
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
			
		private string m_Id = null;
			
		private string m_Name = null;
	}
	
	public static class TDCreditJPTaskTable
	{
		
		private static void CompleteRowAdd(TDCreditJPTask tdData)
		{
		}
		
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditJPTask");
		
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		static Dictionary<string, TDCreditJPTask> m_DataCache = new Dictionary<string, TDCreditJPTask>();
		
		static List<TDCreditJPTask> m_DataList = new List<TDCreditJPTask>();
		
		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			
			DataStreamReader dataR = new DataStreamReader(fileData);
			
			int rowCount = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDCreditJPTask.GetFieldHeadIndex());
			
			for (int i = 0; i < rowCount; i++)
			{
				TDCreditJPTask tdData = new TDCreditJPTask();
				tdData.ReadRow(dataR, filedIndex);
				OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
			}
			
			Log.i(string.Format("Parse Success {0}", "TDCreditJPTask"));
			
		}
		
		private static void OnAddRow(TDCreditJPTask memberInstance)
		{
			string key = memberInstance.id;
			// When the same id appears twice, only the first row is kept and the repeat is logged
			// as an error.
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDCreditJPTaskTable Id already exists {0}", key));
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
		
		public static List<TDCreditJPTask> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		public static TDCreditJPTask GetData(string key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				// The key lookup is case-sensitive, as the dictionary uses the default string
				// comparer.
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDCreditJPTask", key));
			return null;
		}

		/// <summary>The jackpot task of a server mission id, or null.</summary>
		public static TDCreditJPTask GetAchievementConf(string id)
		{
			// Scans the list in file order and returns null, without logging, when no row has the
			// id.
			return m_DataList.Find(x => x.id == id);
		}
	}
}
