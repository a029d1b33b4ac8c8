/*
 * Turns the creditAchievement table into TDCreditAchievement rows holding a string id and a name.
 * Parse empties both stores, reads each row field by field using the column map from
 * GetFieldHeadIndex, and adds rows through OnAddRow. That keeps a dictionary for id lookup and a
 * list in file order. Reload is just Parse again, so it replaces the previous contents.
 */
namespace Ixberex
{
	using Ixberex;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class TDCreditAchievement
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
				// MoreFieldOnRow returns -1 at the end of the row. Otherwise it returns the
				// column's position in the file.
				fieldIndex = dataR.MoreFieldOnRow();
				if (fieldIndex == -1)
				{
					break;
				}
				// filedIndex maps a file column position to the field number defined in
				// GetFieldHeadIndex.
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
	
	public static class TDCreditAchievementTable
	{
		
		private static void CompleteRowAdd(TDCreditAchievement tdData)
		{
		}
		
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditAchievement");
		
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		static Dictionary<string, TDCreditAchievement> m_DataCache = new Dictionary<string, TDCreditAchievement>();
		
		static List<TDCreditAchievement> m_DataList = new List<TDCreditAchievement>();
		
		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			
			DataStreamReader dataR = new DataStreamReader(fileData);
			
			int rowCount = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDCreditAchievement.GetFieldHeadIndex());
			
			for (int i = 0; i < rowCount; i++)
			{
				TDCreditAchievement tdData = new TDCreditAchievement();
				tdData.ReadRow(dataR, filedIndex);
				OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
			}
			
			Log.i(string.Format("Parse Success {0}", "TDCreditAchievement"));
			
		}
		
		private static void OnAddRow(TDCreditAchievement memberInstance)
		{
			string key = memberInstance.id;
			// On a duplicate id the first row wins. The later row is logged and dropped from both
			// the dictionary and the list.
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDCreditAchievementTable Id already exists {0}", key));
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
				// This equals the list's length, because rows are only ever added to both
				// together.
				return m_DataCache.Count;
			}
		}
		
		public static List<TDCreditAchievement> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		public static TDCreditAchievement GetData(string key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDCreditAchievement", key));
			return null;
		}

		/// <summary>The achievement of a server mission id, or null.</summary>
		public static TDCreditAchievement GetAchievementConf(string id)
		{
			// A linear search of the list, returning null without the warning that GetData logs.
			return m_DataList.Find(x => x.id == id);
		}
	}
}
