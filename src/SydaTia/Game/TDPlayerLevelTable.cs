/*
 * Keeps the "PlayerLevel" table in memory, keyed by level. Parse turns each row of the byte data
 * into a TDPlayerLevel and puts it both in a dictionary and in a list that keeps file order.
 * Reload re-parses, and GetData, count and dataList read the stored rows.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
namespace SydaTia.Game
{
	/// <summary>
	/// Table加载器
	/// </summary>
	public static class TDPlayerLevelTable
	{
		#region 表注册实现
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse,"PlayerLevel");
		
		/// <summary>
		/// 获取表属性
		/// </summary>
		public static TDTableMetaData metaData => m_MetaData;
		/// <summary>
		/// 表解析
		/// </summary>
		public static void Parse(byte[] fileData)
		{
			// A fresh Parse starts from empty collections, so old levels do not linger after a
			// reload. The dataList list object itself is kept and refilled.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int rowCount = dataR.GetRowCount();
			// The header map is resolved once here, and the resulting array is passed to every
			// ReadRow call below.
			int[] field_index = dataR.GetFieldIndex(TDPlayerLevel.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i)
			{
				TDPlayerLevel memberInstance = new TDPlayerLevel();
				memberInstance.ReadRow(dataR, field_index);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDPlayerLevel"));
		}
		
		private static void OnAddRow(TDPlayerLevel memberInstance)
		{
			int pairKey = memberInstance.level;
			// The level value is the key, so two rows with the same level keep only the first. For
			// levels 1, 2, 2 the count is 2, and the second level 2 row is logged and dropped.
			if (m_DataCache.ContainsKey(pairKey))
			{
				Log.e(string.Format("Invaild,  TDPlayerLevelTable Id already exists {0}",pairKey));
				return;
			}

			m_DataCache.Add(pairKey, memberInstance);
			m_DataList.Add(memberInstance);
		}
		
		private static void CompleteRowAdd(TDPlayerLevel tdData)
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

		private static Dictionary<int, TDPlayerLevel> m_DataCache = new Dictionary<int, TDPlayerLevel>();
		
		public static List<TDPlayerLevel> dataList => m_DataList;

		private static List<TDPlayerLevel> m_DataList = new List<TDPlayerLevel>();

		
		/// <summary>
		/// 通过KEY检索数据
		/// </summary>
		public static TDPlayerLevel GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}

			// For a level not in the table, this logs a warning and returns null.
			Log.w(string.Format("Can't find key {0} in TDPlayerLevel", key));			

			return null;
		}
		#endregion

	}
}
