using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Ixberex
{
	/// <summary>Shared dirty flag of one save file.</summary>
	public class DataDirtyRecorder
	{
		public bool isDirty;
	}

	/// <summary>Part of save data; changes mark the recorder it shares with its save file.</summary>
	public class DataDirtyHandler
	{
		protected DataDirtyRecorder m_Recorder;

		internal DataDirtyRecorder recorder => m_Recorder;

		public void SetDirtyRecorder(DataDirtyRecorder recorder)
		{
			m_Recorder = recorder;
		}

		public void SetDataDirty()
		{
			if (m_Recorder != null)
			{
				m_Recorder.isDirty = true;
			}
		}
	}

	/// <summary>Root of one save file.</summary>
	public abstract class IDataClass : DataDirtyHandler
	{
		public abstract void InitWithEmptyData();

		public virtual void OnDataLoadFinish()
		{
		}
	}

	public interface IResetHandler
	{
		void OnReset();
	}

	/// <summary>Writes every loaded save file that is dirty.</summary>
	public static class DataClassHandler
	{
		private static Dictionary<Type, Action> s_Savers = new Dictionary<Type, Action>();

		internal static void AddSaver(Type type, Action save)
		{
			s_Savers[type] = save;
		}

		public static void SaveAll()
		{
			foreach (var save in new List<Action>(s_Savers.Values))
			{
				save();
			}
		}
	}

	/// <summary>
	/// One save file per data class: &lt;persistentDataPath&gt;/&lt;class&gt;.json (public fields, System.Text.Json).
	/// </summary>
	public class DataClassHandler<T> where T : IDataClass, new()
	{
		private static T s_Data;

		private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };

		public static T data
		{
			get
			{
				if (s_Data == null)
				{
					Load();
				}
				return s_Data;
			}
		}

		private static string filePath => Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json");

		private static void Load()
		{
			T loaded = null;
			if (File.Exists(filePath))
			{
				try
				{
					loaded = JsonSerializer.Deserialize<T>(File.ReadAllText(filePath), s_Options);
				}
				catch (Exception e)
				{
					Log.e("Load {0} failed: {1}", typeof(T).Name, e.Message);
				}
			}
			bool empty = loaded == null;
			if (empty)
			{
				loaded = new T();
			}
			if (loaded.recorder == null)
			{
				loaded.SetDirtyRecorder(new DataDirtyRecorder());
			}
			s_Data = loaded;
			if (empty)
			{
				loaded.InitWithEmptyData();
				loaded.SetDataDirty();
			}
			loaded.OnDataLoadFinish();
			DataClassHandler.AddSaver(typeof(T), () => Save());
		}

		/// <summary>Writes the file when the data changed since the last write.</summary>
		public static void Save()
		{
			if (s_Data == null || !s_Data.recorder.isDirty)
			{
				return;
			}
			s_Data.recorder.isDirty = false;
			File.WriteAllText(filePath, JsonSerializer.Serialize(s_Data, s_Options));
		}
	}

	/// <summary>The game's save data (GameData) and its dirty recorder.</summary>
	public class GameDataHandler : DataClassHandler<SydaTia.Game.GameData>
	{
		public static DataDirtyRecorder s_DataDirtyRecorder = new DataDirtyRecorder();
	}
}
