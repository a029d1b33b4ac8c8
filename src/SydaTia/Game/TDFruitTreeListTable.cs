/*
 * Keeps the "FruitTreeList" table in memory. Parse reads the bytes through DataStreamReader,
 * builds one TDFruitTreeList per row, and stores each row twice: in a dictionary keyed by iD and
 * in a list in file order. Reload reruns Parse, and count, dataList and GetData read the stored
 * rows.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
namespace SydaTia.Game
{
	/// <summary>
	/// Table加载器
	/// </summary>
	public static class TDFruitTreeListTable
	{
		#region 表注册实现
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse,"FruitTreeList");
		
		/// <summary>
		/// 获取表属性
		/// </summary>
		public static TDTableMetaData metaData => m_MetaData;
		/// <summary>
		/// 表解析
		/// </summary>
		public static void Parse(byte[] fileData)
		{
			// Both collections are cleared first so a repeated Parse replaces rows instead of
			// appending. A list taken earlier from dataList is the same object, so it is refilled
			// in place.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int rowCount = dataR.GetRowCount();
			// The header-name map from TDFruitTreeList becomes the per-column array that ReadRow
			// uses to choose which field each column fills.
			int[] field_index = dataR.GetFieldIndex(TDFruitTreeList.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i)
			{
				TDFruitTreeList memberInstance = new TDFruitTreeList();
				memberInstance.ReadRow(dataR, field_index);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDFruitTreeList"));
		}
		
		private static void OnAddRow(TDFruitTreeList memberInstance)
		{
			int pairKey = memberInstance.iD;
			// A row whose iD is already stored is logged and dropped, so the first row wins. With
			// iDs 1, 2, 1 the table keeps two rows and count is 2.
			if (m_DataCache.ContainsKey(pairKey))
			{
				Log.e(string.Format("Invaild,  TDFruitTreeListTable Id already exists {0}",pairKey));
				return;
			}

			m_DataCache.Add(pairKey, memberInstance);
			m_DataList.Add(memberInstance);
		}
		
		private static void CompleteRowAdd(TDFruitTreeList tdData)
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

		private static Dictionary<int, TDFruitTreeList> m_DataCache = new Dictionary<int, TDFruitTreeList>();
		
		public static List<TDFruitTreeList> dataList => m_DataList;

		private static List<TDFruitTreeList> m_DataList = new List<TDFruitTreeList>();

		
		/// <summary>
		/// 通过KEY检索数据
		/// </summary>
		public static TDFruitTreeList GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}

			// A missing key logs a warning and returns null, so callers must check the result.
			Log.w(string.Format("Can't find key {0} in TDFruitTreeList", key));			

			return null;
		}
		#endregion

	}
}
