/*
 * Keeps the "guide_speed" table in memory. Parse decodes the bytes into one TDGuideSpeed per row
 * and files each row under its id in a dictionary, and also in a list in file order. Reload simply
 * reruns Parse, and GetData, count and dataList serve lookups from the stored rows.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
namespace SydaTia.Game
{
	/// <summary>
	/// Table加载器
	/// </summary>
	public static class TDGuideSpeedTable
	{
		#region 表注册实现
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse,"guide_speed");
		
		/// <summary>
		/// 获取表属性
		/// </summary>
		public static TDTableMetaData metaData => m_MetaData;
		/// <summary>
		/// 表解析
		/// </summary>
		public static void Parse(byte[] fileData)
		{
			// Clearing first makes Parse a full replacement. Anyone holding dataList sees the same
			// list emptied and refilled, while rows fetched earlier through GetData stay the old
			// objects.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int rowCount = dataR.GetRowCount();
			// ReadRow needs this array to match each file column to a field of TDGuideSpeed.
			int[] field_index = dataR.GetFieldIndex(TDGuideSpeed.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i)
			{
				TDGuideSpeed memberInstance = new TDGuideSpeed();
				memberInstance.ReadRow(dataR, field_index);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDGuideSpeed"));
		}
		
		private static void OnAddRow(TDGuideSpeed memberInstance)
		{
			int pairKey = memberInstance.id;
			// Duplicate ids are reported and skipped, keeping the earlier row. Because both
			// collections are filled only past this check, count always equals dataList.Count.
			if (m_DataCache.ContainsKey(pairKey))
			{
				Log.e(string.Format("Invaild,  TDGuideSpeedTable Id already exists {0}",pairKey));
				return;
			}

			m_DataCache.Add(pairKey, memberInstance);
			m_DataList.Add(memberInstance);
		}
		
		private static void CompleteRowAdd(TDGuideSpeed tdData)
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

		private static Dictionary<int, TDGuideSpeed> m_DataCache = new Dictionary<int, TDGuideSpeed>();
		
		public static List<TDGuideSpeed> dataList => m_DataList;

		private static List<TDGuideSpeed> m_DataList = new List<TDGuideSpeed>();

		
		/// <summary>
		/// 通过KEY检索数据
		/// </summary>
		public static TDGuideSpeed GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}

			// An unknown key is not an error here: it logs a warning and yields null.
			Log.w(string.Format("Can't find key {0} in TDGuideSpeed", key));			

			return null;
		}
		#endregion

	}
}
