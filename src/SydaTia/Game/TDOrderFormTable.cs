/*
 * Keeps the "OrderForm" table in memory. Parse reads each row into a TDOrderForm and indexes it by
 * orderID in a dictionary, and also appends it to a list kept in file order. Reload reruns Parse,
 * and GetData, count and dataList expose the result.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
namespace SydaTia.Game
{
	/// <summary>
	/// Table加载器
	/// </summary>
	public static class TDOrderFormTable
	{
		#region 表注册实现
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse,"OrderForm");
		
		/// <summary>
		/// 获取表属性
		/// </summary>
		public static TDTableMetaData metaData => m_MetaData;
		/// <summary>
		/// 表解析
		/// </summary>
		public static void Parse(byte[] fileData)
		{
			// Emptying both collections before reading lets Reload swap in a new file. The list
			// behind dataList is reused, so earlier references to it see the new rows.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int rowCount = dataR.GetRowCount();
			// The header map from TDOrderForm is resolved once per parse and shared by every
			// ReadRow call.
			int[] field_index = dataR.GetFieldIndex(TDOrderForm.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i)
			{
				TDOrderForm memberInstance = new TDOrderForm();
				memberInstance.ReadRow(dataR, field_index);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDOrderForm"));
		}
		
		private static void OnAddRow(TDOrderForm memberInstance)
		{
			int pairKey = memberInstance.orderID;
			// Only the first row with a given orderID is kept; later ones are logged and
			// discarded. Rows 5, 5, 6 leave two entries.
			if (m_DataCache.ContainsKey(pairKey))
			{
				Log.e(string.Format("Invaild,  TDOrderFormTable Id already exists {0}",pairKey));
				return;
			}

			m_DataCache.Add(pairKey, memberInstance);
			m_DataList.Add(memberInstance);
		}
		
		private static void CompleteRowAdd(TDOrderForm tdData)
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

		private static Dictionary<int, TDOrderForm> m_DataCache = new Dictionary<int, TDOrderForm>();
		
		public static List<TDOrderForm> dataList => m_DataList;

		private static List<TDOrderForm> m_DataList = new List<TDOrderForm>();

		
		/// <summary>
		/// 通过KEY检索数据
		/// </summary>
		public static TDOrderForm GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}

			// Returns null after a warning when orderID is absent, so callers must handle null.
			Log.w(string.Format("Can't find key {0} in TDOrderForm", key));			

			return null;
		}
		#endregion

	}
}
