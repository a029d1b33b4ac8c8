/*
 * Loads tab-separated text tables into static lookups. TableLoader.LoadAll scans the assembly for
 * types named TD…Table with a public static metaData property. It reads the tableName plus .txt
 * file from Resources/Tables under the app base directory and passes the bytes to the parse
 * callback. Parsers build a DataStreamReader, map header names to slots with GetFieldIndex, then
 * call MoreFieldOnRow until it returns -1 for each row, reading the current cell in between.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace Ixberex
{
	/// <summary>A table's file name and its parser.</summary>
	public class TDTableMetaData
	{
		public string tableName { get; private set; }
		public Action<byte[]> onParse { get; private set; }

		public TDTableMetaData(Action<byte[]> parse, string name)
		{
			onParse = parse;
			tableName = name;
		}
	}

	/// <summary>
	/// Loads every table class (TD*Table with a static metaData) from Resources/Tables/&lt;tableName&gt;.txt.
	/// </summary>
	public static class TableLoader
	{
		public static string tableFolder => Path.Combine(AppContext.BaseDirectory, "Resources", "Tables");

		public static void LoadAll()
		{
			foreach (Type type in typeof(TableLoader).Assembly.GetTypes())
			{
				if (!type.Name.StartsWith("TD") || !type.Name.EndsWith("Table"))
				{
					continue;
				}
				PropertyInfo prop = type.GetProperty("metaData", BindingFlags.Public | BindingFlags.Static);
				if (prop != null && prop.GetValue(null) is TDTableMetaData meta)
				{
					Load(meta);
				}
			}
		}

		public static void Load(TDTableMetaData meta)
		{
			string path = Path.Combine(tableFolder, meta.tableName + ".txt");
			// A missing file only logs a warning and skips the parse, so that table keeps whatever
			// it held before.
			if (!File.Exists(path))
			{
				Log.w("Table file missing: {0}", path);
				return;
			}
			meta.onParse(File.ReadAllBytes(path));
		}
	}

	/// <summary>
	/// Reads a tab-separated table: first line the column names, then one row per line.
	/// </summary>
	public class DataStreamReader
	{
		private string[] m_Head;
		private List<string[]> m_Rows = new List<string[]>();
		private int m_Row;
		private int m_Col;
		private string m_Cell;

		public DataStreamReader(byte[] data)
		{
			// Strips a UTF-8 byte-order mark so the first header name still matches. Splitting on
			// \n and trimming \r below makes both line-ending styles read the same.
			string text = Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
			foreach (string line in text.Split('\n'))
			{
				string l = line.TrimEnd('\r');
				// Blank and whitespace-only lines are skipped wherever they occur, so the first
				// non-blank line becomes the header.
				if (l.Trim().Length == 0)
				{
					continue;
				}
				string[] cells = l.Split('\t');
				if (m_Head == null)
				{
					m_Head = cells;
				}
				else
				{
					m_Rows.Add(cells);
				}
			}
			m_Head = m_Head ?? new string[0];
		}

		public int GetRowCount()
		{
			return m_Rows.Count;
		}

		/// <summary>For each column position, the slot its name has in fieldIndex, or -1.</summary>
		public int[] GetFieldIndex(Dictionary<string, int> fieldIndex)
		{
			int[] result = new int[m_Head.Length];
			for (int i = 0; i < m_Head.Length; i++)
			{
				// Header names are trimmed before lookup. For example, the header "Value\tKey"
				// with slots {Key:0, Value:1} gives [1, 0].
				result[i] = fieldIndex.TryGetValue(m_Head[i].Trim(), out int slot) ? slot : -1;
			}
			return result;
		}

		/// <summary>Moves to the next cell of the row and returns its column, or -1 (and goes to the next row) at the row end.</summary>
		public int MoreFieldOnRow()
		{
			// A row ends at whichever runs out first, its own cells or the header, so extra cells
			// are ignored and short rows end early. Returning -1 also advances to the next row, so
			// callers must read each row until -1 before starting the next.
			if (m_Row < m_Rows.Count && m_Col < m_Rows[m_Row].Length && m_Col < m_Head.Length)
			{
				m_Cell = m_Rows[m_Row][m_Col].Trim();
				return m_Col++;
			}
			m_Row++;
			m_Col = 0;
			return -1;
		}

		public string ReadString()
		{
			return m_Cell;
		}

		public int ReadInt()
		{
			if (int.TryParse(m_Cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v))
			{
				return v;
			}
			// A cell such as "3.7" falls back to float parsing and is truncated to 3. Unparsable
			// text gives 0.
			return (int)ReadFloat();
		}

		public float ReadFloat()
		{
			float.TryParse(m_Cell, NumberStyles.Float, CultureInfo.InvariantCulture, out float v);
			return v;
		}
	}

	/// <summary>Int kept in a table row.</summary>
	public struct EInt
	{
		private int m_Value;

		public static explicit operator EInt(int v) => new EInt { m_Value = v };
		public static explicit operator int(EInt v) => v.m_Value;
		public override string ToString() => m_Value.ToString();
	}

	/// <summary>Float kept in a table row.</summary>
	public struct EFloat
	{
		private float m_Value;

		public static explicit operator EFloat(float v) => new EFloat { m_Value = v };
		public static explicit operator float(EFloat v) => v.m_Value;
		public override string ToString() => m_Value.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>UI strings by key (table "Language": Key, Value).</summary>
	public static class TDLanguageTable
	{
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Language");
		private static Dictionary<string, string> m_Texts = new Dictionary<string, string>();

		public static TDTableMetaData metaData => m_MetaData;

		public static void Parse(byte[] fileData)
		{
			m_Texts.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int[] fieldIndex = dataR.GetFieldIndex(new Dictionary<string, int> { { "Key", 0 }, { "Value", 1 } });
			for (int i = 0; i < dataR.GetRowCount(); i++)
			{
				string key = null, value = null;
				int col;
				while ((col = dataR.MoreFieldOnRow()) != -1)
				{
					switch (fieldIndex[col])
					{
						case 0: key = dataR.ReadString(); break;
						case 1: value = dataR.ReadString(); break;
					}
				}
				if (key != null)
				{
					// A literal backslash-n in the cell becomes a real line break, and a missing
					// Value cell stores an empty string.
					m_Texts[key] = (value ?? "").Replace("\\n", "\n");
				}
			}
		}

		public static string Get(string key)
		{
			if (m_Texts.TryGetValue(key, out string text))
			{
				return text;
			}
			Log.w("Can't find language key {0}", key);
			return key;
		}
	}
}
