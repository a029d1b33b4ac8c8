/*
 * Loads the creditJackpotItem table. Parse clears both stores, maps the file's column heads to
 * field numbers through GetFieldHeadIndex, reads each row into a TDCreditJackpotItem, and stores
 * it both by id and in file order. GetData looks rows up by id and GetAchievementConf by portId.
 * Reload simply parses again, replacing every earlier row.
 */
namespace SydaTia.Game
{
	using Ixberex;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class TDCreditJackpotItem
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
		
		public string type
		{
			get
			{
				return this.m_Type;
			}
		}
		
		public string portId
		{
			get
			{
				return this.m_PortId;
			}
		}
		
		public int amount
		{
			get
			{
				return (int)this.m_Amount;
			}
		}
		
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int fieldIndex = 0;
			while(true)
			{
				// -1 ends the row; any other value is a column position used to index filedIndex.
				fieldIndex = dataR.MoreFieldOnRow();
				if (fieldIndex == -1)
				{
					break;
				}
				// Field numbers other than 0 to 3 match no case, so no value is read for them
				// here; a column the file lacks leaves its field at 0 or null.
				switch(filedIndex[fieldIndex])
				{
					case 0:
						this.m_Id = (EInt)dataR.ReadInt();
						continue;
					case 1:
						this.m_Type = dataR.ReadString();
						continue;
					case 2:
						this.m_PortId = dataR.ReadString();
						continue;
					case 3:
						this.m_Amount = (EInt)dataR.ReadInt();
						continue;
				}
			}
		}
		
		/// <summary>
		/// The keys are the file's column heads; the values are the cases ReadRow switches on.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(4);
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("Type", 1);
			fieldHeadIndex.Add("PortId", 2);
			fieldHeadIndex.Add("Amount", 3);
			return fieldHeadIndex;
		}
			
		EInt m_Id = (EInt)0;
			
		private string m_Type = null;
			
		private string m_PortId = null;
			
		EInt m_Amount = (EInt)0;
	}
	
	public static class TDCreditJackpotItemTable
	{
		
		private static void CompleteRowAdd(TDCreditJackpotItem tdData)
		{
		}
		
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditJackpotItem");
		
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		static Dictionary<int, TDCreditJackpotItem> m_DataCache = new Dictionary<int, TDCreditJackpotItem>();
		
		static List<TDCreditJackpotItem> m_DataList = new List<TDCreditJackpotItem>();
		
		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			
			DataStreamReader dataR = new DataStreamReader(fileData);
			
			int rowCount = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDCreditJackpotItem.GetFieldHeadIndex());
			
			for (int i = 0; i < rowCount; i++)
			{
				TDCreditJackpotItem tdData = new TDCreditJackpotItem();
				tdData.ReadRow(dataR, filedIndex);
				OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
			}
			
			Log.i(string.Format("Parse Success {0}", "TDCreditJackpotItem"));
			
		}
		
		private static void OnAddRow(TDCreditJackpotItem memberInstance)
		{
			int key = memberInstance.id;
			// A repeated id is logged and kept out of both the map and the list, so the first row
			// with that id stays.
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDCreditJackpotItemTable Id already exists {0}", key));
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
		
		public static List<TDCreditJackpotItem> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		public static TDCreditJackpotItem GetData(int key)
		{
			// An unknown key logs a warning and gives null instead of throwing.
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDCreditJackpotItem", key));
			return null;
		}

		/// <summary>The coin item of a server mission id, or null.</summary>
		public static TDCreditJackpotItem GetAchievementConf(string portId)
		{
			// Scans the list in file order, so the first row with that portId wins; null when none
			// matches.
			return m_DataList.Find(x => x.portId == portId);
		}
	}
}
