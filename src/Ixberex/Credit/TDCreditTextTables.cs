/*
 * Fills two static key-to-string maps from tab-separated tables with Key and Value columns: one
 * holds texts to format and the other holds integer constants. Each table class exposes a static
 * metaData whose parse callback clears and refills its map. TableLoader.LoadAll finds these
 * classes by their TD…Table names and passes each one its file's bytes.
 */
using System.Collections.Generic;

namespace Ixberex
{
	/// <summary>Key and Value columns of the credit module's string tables.</summary>
	static class TDCreditKeyValue
	{
		public static void Parse(byte[] fileData, Dictionary<string, string> values)
		{
			values.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int[] filedIndex = dataR.GetFieldIndex(new Dictionary<string, int> { { "Key", 0 }, { "Value", 1 } });
			for (int i = 0; i < dataR.GetRowCount(); i++)
			{
				// A row with no Key cell is skipped, and a row without a Value cell stores an
				// empty string. A repeated key keeps the last row's value.
				string key = null, value = "";
				int fieldIndex;
				while ((fieldIndex = dataR.MoreFieldOnRow()) != -1)
				{
					switch (filedIndex[fieldIndex])
					{
						case 0: key = dataR.ReadString(); break;
						case 1: value = dataR.ReadString(); break;
					}
				}
				if (key != null)
				{
					values[key] = value;
				}
			}
		}
	}

	/// <summary>The credit module's texts (table creditLanguage).</summary>
	public static class TDCreditLanguageTable
	{
		static Dictionary<string, string> m_Texts = new Dictionary<string, string>();
		static TDTableMetaData m_MetaData = new TDTableMetaData(fileData => TDCreditKeyValue.Parse(fileData, m_Texts), "creditLanguage");

		public static TDTableMetaData metaData => m_MetaData;

		public static string GetFormat(string key, params object[] args)
		{
			// A missing key is logged and returned without formatting, so the caller gets the key
			// itself as the text.
			if (!m_Texts.TryGetValue(key, out string text))
			{
				Log.w("Can't find credit language key {0}", key);
				return key;
			}
			return string.Format(text, args);
		}
	}

	/// <summary>The credit module's constants (table creditConst).</summary>
	public static class TDCreditConstTable
	{
		static Dictionary<string, string> m_Values = new Dictionary<string, string>();
		static TDTableMetaData m_MetaData = new TDTableMetaData(fileData => TDCreditKeyValue.Parse(fileData, m_Values), "creditConst");

		public static TDTableMetaData metaData => m_MetaData;

		public static int GetKeyInt(string key)
		{
			// A missing or non-numeric value gives 0, because String2Int returns whatever TryParse
			// leaves behind.
			m_Values.TryGetValue(key, out string value);
			return Helper.String2Int(value);
		}
	}
}
