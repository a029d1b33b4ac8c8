/*
 * Loads the "drawItem" table into TDDrawItem rows keyed by id. Each row has eight columns: id,
 * type, reward icon, a float amount, a double flag, weight, maximum draw count and a time string.
 * Parse clears the stores and reads each row through ReadRow, using the column-to-case array from
 * GetFieldHeadIndex. Rows with a repeated id are logged and dropped. GetData warns and returns
 * null for an unknown id.
 */
namespace SydaTia.Game
{
	using Ixberex;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class TDDrawItem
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
		
		public string rwdIcon
		{
			get
			{
				return this.m_RwdIcon;
			}
		}
		
		/// <summary>
		/// Unlike the other numeric columns, amount is stored as an EFloat, so fractional amounts
		/// are kept.
		/// </summary>
		public float amount
		{
			get
			{
				return (float)this.m_Amount;
			}
		}
		
		public int canDouble
		{
			get
			{
				return (int)this.m_CanDouble;
			}
		}
		
		public int weight
		{
			get
			{
				return (int)this.m_Weight;
			}
		}
		
		public int maxDrawTime
		{
			get
			{
				return (int)this.m_MaxDrawTime;
			}
		}
		
		public string shotTime
		{
			get
			{
				return this.m_ShotTime;
			}
		}
		
		/// <summary>
		/// Reads fields until MoreFieldOnRow returns -1. Case 3 reads a float while the other
		/// numeric cases read ints, so the reader call must match each column's type.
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
						this.m_Type = dataR.ReadString();
						continue;
					case 2:
						this.m_RwdIcon = dataR.ReadString();
						continue;
					case 3:
						this.m_Amount = (EFloat)dataR.ReadFloat();
						continue;
					case 4:
						this.m_CanDouble = (EInt)dataR.ReadInt();
						continue;
					case 5:
						this.m_Weight = (EInt)dataR.ReadInt();
						continue;
					case 6:
						this.m_MaxDrawTime = (EInt)dataR.ReadInt();
						continue;
					case 7:
						this.m_ShotTime = dataR.ReadString();
						continue;
				}
			}
		}
		
		/// <summary>
		/// Header names mapped to the case numbers in ReadRow. The two must be kept in step when
		/// adding or reordering columns.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(8);
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("Type", 1);
			fieldHeadIndex.Add("RwdIcon", 2);
			fieldHeadIndex.Add("Amount", 3);
			fieldHeadIndex.Add("CanDouble", 4);
			fieldHeadIndex.Add("Weight", 5);
			fieldHeadIndex.Add("MaxDrawTime", 6);
			fieldHeadIndex.Add("ShotTime", 7);
			return fieldHeadIndex;
		}
			
		/// <summary>
		/// Defaults apply to any column missing from the file: 0 for numbers and null for strings.
		/// </summary>
		EInt m_Id = (EInt)0;
			
		private string m_Type = null;
			
		private string m_RwdIcon = null;
			
		EFloat m_Amount = (EFloat)0f;
			
		EInt m_CanDouble = (EInt)0;
			
		EInt m_Weight = (EInt)0;
			
		EInt m_MaxDrawTime = (EInt)0;
			
		private string m_ShotTime = null;
	}
	
	public static class TDDrawItemTable
	{
		
		private static void CompleteRowAdd(TDDrawItem tdData)
		{
		}
		
		/// <summary>
		/// Links Parse to the table name "drawItem".
		/// </summary>
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "drawItem");
		
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		static Dictionary<int, TDDrawItem> m_DataCache = new Dictionary<int, TDDrawItem>();
		
		static List<TDDrawItem> m_DataList = new List<TDDrawItem>();
		
		public static void Parse(byte[] fileData)
		{
			// Both stores are emptied first, so a Reload does not mix old and new rows.
			m_DataCache.Clear();
			m_DataList.Clear();
			
			DataStreamReader dataR = new DataStreamReader(fileData);
			
			int rowCount = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDDrawItem.GetFieldHeadIndex());
			
			// Reads exactly the number of rows the reader reports. Reset and CompleteRowAdd are
			// empty hooks after each row is added.
			for (int i = 0; i < rowCount; i++)
			{
				TDDrawItem tdData = new TDDrawItem();
				tdData.ReadRow(dataR, filedIndex);
				OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
			}
			
			Log.i(string.Format("Parse Success {0}", "TDDrawItem"));
			
		}
		
		private static void OnAddRow(TDDrawItem memberInstance)
		{
			int key = memberInstance.id;
			// When ids repeat, the first row is kept and the later one is logged as an error and
			// ignored.
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDDrawItemTable Id already exists {0}", key));
				return;
			}
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}
		
		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}
		
		/// <summary>
		/// Counts unique ids, which equals the list length because both stores are filled together.
		/// </summary>
		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}
		
		public static List<TDDrawItem> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		/// <summary>
		/// Callers must check for null, because an unknown id is logged as a warning, not thrown.
		/// </summary>
		public static TDDrawItem GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDDrawItem", key));
			return null;
		}
	}
}
