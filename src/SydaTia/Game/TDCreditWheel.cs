/*
 * Loads the "creditWheel" config table into TDCreditWheel rows, keyed by id. Parse clears both
 * caches and reads each row with ReadRow. In ReadRow, the header map from GetFieldHeadIndex,
 * turned into an array by GetFieldIndex, tells each column which field it fills. Rows whose id is
 * already present are logged and dropped, so the first row with that id stays. GetData returns
 * null and logs a warning for an unknown id, and callers must handle that.
 */
namespace SydaTia.Game
{
	using Ixberex;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class TDCreditWheel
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
		
		public string tips
		{
			get
			{
				return this.m_Tips;
			}
		}
		
		public string type
		{
			get
			{
				return this.m_Type;
			}
		}
		
		public string desIcon
		{
			get
			{
				return this.m_DesIcon;
			}
		}
		
		public string handlerName
		{
			get
			{
				return this.m_HandlerName;
			}
		}
		
		public int amount
		{
			get
			{
				return (int)this.m_Amount;
			}
		}
		
		public int weight
		{
			get
			{
				return (int)this.m_Weight;
			}
		}
		
		public string checkMethod
		{
			get
			{
				return this.m_CheckMethod;
			}
		}
		
		public string wheelCount
		{
			get
			{
				return this.m_WheelCount;
			}
		}
		
		public int rewardCount
		{
			get
			{
				return (int)this.m_RewardCount;
			}
		}
		
		/// <summary>
		/// Reads columns until MoreFieldOnRow returns -1. filedIndex turns a column position into a
		/// case number. A value with no matching case fills no field, and any field whose column
		/// never appears keeps its default.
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
						this.m_Tips = dataR.ReadString();
						continue;
					case 2:
						this.m_Type = dataR.ReadString();
						continue;
					case 3:
						this.m_DesIcon = dataR.ReadString();
						continue;
					case 4:
						this.m_HandlerName = dataR.ReadString();
						continue;
					case 5:
						this.m_Amount = (EInt)dataR.ReadInt();
						continue;
					case 6:
						this.m_Weight = (EInt)dataR.ReadInt();
						continue;
					case 7:
						this.m_CheckMethod = dataR.ReadString();
						continue;
					case 8:
						this.m_WheelCount = dataR.ReadString();
						continue;
					case 9:
						this.m_RewardCount = (EInt)dataR.ReadInt();
						continue;
				}
			}
		}
		
		/// <summary>
		/// These names must match the table's header text. The numbers must match the cases in
		/// ReadRow; changing one without the other sends a column to the wrong field.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(10);
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("Tips", 1);
			fieldHeadIndex.Add("Type", 2);
			fieldHeadIndex.Add("DesIcon", 3);
			fieldHeadIndex.Add("HandlerName", 4);
			fieldHeadIndex.Add("Amount", 5);
			fieldHeadIndex.Add("Weight", 6);
			fieldHeadIndex.Add("CheckMethod", 7);
			fieldHeadIndex.Add("WheelCount", 8);
			fieldHeadIndex.Add("RewardCount", 9);
			return fieldHeadIndex;
		}
			
		/// <summary>
		/// Numeric fields are stored as EInt and cast back to int by their getters. A row missing
		/// the column reads as 0, and missing string columns read as null.
		/// </summary>
		EInt m_Id = (EInt)0;
			
		private string m_Tips = null;
			
		private string m_Type = null;
			
		private string m_DesIcon = null;
			
		private string m_HandlerName = null;
			
		EInt m_Amount = (EInt)0;
			
		EInt m_Weight = (EInt)0;
			
		private string m_CheckMethod = null;
			
		private string m_WheelCount = null;
			
		EInt m_RewardCount = (EInt)0;
	}
	
	public static class TDCreditWheelTable
	{
		
		private static void CompleteRowAdd(TDCreditWheel tdData)
		{
		}
		
		/// <summary>
		/// Links Parse to the table name "creditWheel", so the loader that owns the metadata can
		/// pass in this table's bytes.
		/// </summary>
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditWheel");
		
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		static Dictionary<int, TDCreditWheel> m_DataCache = new Dictionary<int, TDCreditWheel>();
		
		static List<TDCreditWheel> m_DataList = new List<TDCreditWheel>();
		
		public static void Parse(byte[] fileData)
		{
			// Clearing first makes a Reload replace the old rows instead of adding to them.
			m_DataCache.Clear();
			m_DataList.Clear();
			
			DataStreamReader dataR = new DataStreamReader(fileData);
			
			int rowCount = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDCreditWheel.GetFieldHeadIndex());
			
			for (int i = 0; i < rowCount; i++)
			{
				// Reset and CompleteRowAdd are empty here, so each row is just read and then
				// added.
				TDCreditWheel tdData = new TDCreditWheel();
				tdData.ReadRow(dataR, filedIndex);
				OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
			}
			
			Log.i(string.Format("Parse Success {0}", "TDCreditWheel"));
			
		}
		
		private static void OnAddRow(TDCreditWheel memberInstance)
		{
			// The cache and the list are filled together, so count always matches dataList.Count.
			int key = memberInstance.id;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDCreditWheelTable Id already exists {0}", key));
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
		/// The live list is returned in file order, and a later Parse clears it in place.
		/// </summary>
		public static List<TDCreditWheel> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		/// <summary>
		/// AddToolsPanel asks for ids 1, 3 and 5 and reads .amount directly, so removing those rows
		/// breaks it.
		/// </summary>
		public static TDCreditWheel GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDCreditWheel", key));
			return null;
		}
	}
}
