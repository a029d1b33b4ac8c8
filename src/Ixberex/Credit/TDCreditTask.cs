/*
 * Loads the creditTask table into TDCreditTask rows with an int id, a server id and a name. Parse
 * resets both stores and reads rows through the column map from GetFieldHeadIndex. OnAddRow keys
 * rows by id and keeps file order in the list. CreditTaskData.StartTasks walks dataList in that
 * order, making one daily record per row, keyed by id and named after the staged serverId.
 */
namespace Ixberex
{
	using Ixberex;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class TDCreditTask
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
		
		public string serverId
		{
			get
			{
				return this.m_ServerId;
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
						// The id is read as an int and kept as EInt.
						this.m_Id = (EInt)dataR.ReadInt();
						continue;
					case 1:
						// The server id is stored unstaged. StartTasks adds the stage suffix when
						// it creates the record.
						this.m_ServerId = dataR.ReadString();
						continue;
					case 2:
						this.m_Name = dataR.ReadString();
						continue;
				}
			}
		}
		
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(3);
			fieldHeadIndex.Add("Id", 0);
			fieldHeadIndex.Add("ServerId", 1);
			fieldHeadIndex.Add("Name", 2);
			return fieldHeadIndex;
		}
			
		EInt m_Id = (EInt)0;
			
		private string m_ServerId = null;
			
		private string m_Name = null;
	}
	
	public static class TDCreditTaskTable
	{
		
		private static void CompleteRowAdd(TDCreditTask tdData)
		{
		}
		
		static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditTask");
		
		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}
		
		static Dictionary<int, TDCreditTask> m_DataCache = new Dictionary<int, TDCreditTask>();
		
		static List<TDCreditTask> m_DataList = new List<TDCreditTask>();
		
		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			
			DataStreamReader dataR = new DataStreamReader(fileData);
			
			int rowCount = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDCreditTask.GetFieldHeadIndex());
			
			for (int i = 0; i < rowCount; i++)
			{
				TDCreditTask tdData = new TDCreditTask();
				tdData.ReadRow(dataR, filedIndex);
				OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
			}
			
			Log.i(string.Format("Parse Success {0}", "TDCreditTask"));
			
		}
		
		private static void OnAddRow(TDCreditTask memberInstance)
		{
			int key = memberInstance.id;
			// With duplicate ids the first row stays, so StartTasks never sees the later row.
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDCreditTaskTable Id already exists {0}", key));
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
		
		public static List<TDCreditTask> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		
		public static TDCreditTask GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDCreditTask", key));
			return null;
		}

		/// <summary>The task of a (not staged) server mission id, or null.</summary>
		public static TDCreditTask GetTaskConf(string serverId)
		{
			// Pass the id without the stage suffix, for example the result of
			// CreditUtils.GetOriginMissionId. A staged id would not match and returns null.
			return m_DataList.Find(x => x.serverId == serverId);
		}
	}
}
