/*
 * Keeps the "RewardWheel" table in memory. Parse builds a TDRewardWheel from each row and stores
 * it under iD in a dictionary and in a list in file order. Reload reruns Parse, GetData looks up
 * by iD, and count and dataList expose all kept rows.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
namespace SydaTia.Game
{
	/// <summary>
	/// Table加载器
	/// </summary>
	public static class TDRewardWheelTable
	{
		#region 表注册实现
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse,"RewardWheel");
		
		/// <summary>
		/// 获取表属性
		/// </summary>
		public static TDTableMetaData metaData => m_MetaData;
		/// <summary>
		/// 表解析
		/// </summary>
		public static void Parse(byte[] fileData)
		{
			// Both collections are reset so the new file fully replaces the old one. The list
			// returned by dataList is the same object before and after.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int rowCount = dataR.GetRowCount();
			// Column headers are matched once against the names from TDRewardWheel, and the
			// resulting array drives ReadRow for every row.
			int[] field_index = dataR.GetFieldIndex(TDRewardWheel.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i)
			{
				TDRewardWheel memberInstance = new TDRewardWheel();
				memberInstance.ReadRow(dataR, field_index);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDRewardWheel"));
		}
		
		private static void OnAddRow(TDRewardWheel memberInstance)
		{
			int pairKey = memberInstance.iD;
			// A repeated iD is logged and skipped, so the earlier row stays. Because the list is
			// only added to past this check, count and dataList.Count stay equal.
			if (m_DataCache.ContainsKey(pairKey))
			{
				Log.e(string.Format("Invaild,  TDRewardWheelTable Id already exists {0}",pairKey));
				return;
			}

			m_DataCache.Add(pairKey, memberInstance);
			m_DataList.Add(memberInstance);
		}
		
		private static void CompleteRowAdd(TDRewardWheel tdData)
		{
						
		}
		
		/// <summary>
		/// 表热加载
		/// </summary>
		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}
		#endregion
				

		#region 自定义
		#endregion
		

		#region 数据接口

		/// <summary>
		/// 表中数据条目
		/// </summary>
		public static int count => m_DataCache.Count;

		private static Dictionary<int, TDRewardWheel> m_DataCache = new Dictionary<int, TDRewardWheel>();
		
		public static List<TDRewardWheel> dataList => m_DataList;

		private static List<TDRewardWheel> m_DataList = new List<TDRewardWheel>();

		
		/// <summary>
		/// 通过KEY检索数据
		/// </summary>
		public static TDRewardWheel GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}

			// A missing iD gives a warning and null, so callers must null-check before use.
			Log.w(string.Format("Can't find key {0} in TDRewardWheel", key));			

			return null;
		}
		#endregion

	}
}
