using System;
using System.Collections.Generic;
using System.IO;

namespace Ixberex
{
	/// <summary>Data of the credit server's answers.</summary>
	public class CreditHttpPortData
	{
		public class Get_Mission_Info
		{
			public class DataReceive
			{
				public List<MissionInfo> data = new List<MissionInfo>();
			}

			public class MissionInfo
			{
				/// <summary>"daily" or "global".</summary>
				public string limit_type;
				/// <summary>Staged for daily missions.</summary>
				public string id;
				/// <summary>Points the player got from the mission (today for daily ones).</summary>
				public double bonus;
				public string name;
			}
		}

		public class Mission_Submit
		{
			public class SubData
			{
				public Record record;
				public int coin_delta;
			}

			public class Record
			{
				public string mission_id;
				public string id;
				public int bonus;
				public int multiply;
			}
		}

		public class Get_Invitation_Record
		{
			public class SubData
			{
				public int total;
				public int valid;
			}
		}
	}

	public static class CreditUtils
	{
		/// <summary>Daily missions are known to the server under their staged id.</summary>
		public const string STAGE_SUFFIX = "_s1";

		public static string GetStagedMissionId(string missionId)
		{
			return missionId + STAGE_SUFFIX;
		}

		public static string GetOriginMissionId(string stagedId)
		{
			return stagedId.EndsWith(STAGE_SUFFIX) ? stagedId.Substring(0, stagedId.Length - STAGE_SUFFIX.Length) : stagedId;
		}

		public static string Today()
		{
			return DateTime.Now.ToString("yyyyMMdd");
		}

		/// <summary>Reads a settings file of Resources: "key value" a line, '#' starts a comment.</summary>
		public static Dictionary<string, string> ReadSettings(string fileName)
		{
			var settings = new Dictionary<string, string>();
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", fileName);
			foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
			{
				string[] kv = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
				if (kv.Length == 2 && !kv[0].StartsWith("#"))
				{
					settings[kv[0]] = kv[1].Trim();
				}
			}
			return settings;
		}
	}

	/// <summary>Addresses of the credit service's pages, from Resources/CreditHttpConfig.txt.</summary>
	public static class CreditHttpConfig
	{
		static Dictionary<string, string> s_Urls;

		static string Get(string key)
		{
			s_Urls = s_Urls ?? CreditUtils.ReadSettings("CreditHttpConfig.txt");
			return s_Urls.TryGetValue(key, out string url) ? url : "";
		}

		public static string FAQ => Get("FAQ");
		public static string userAgreement => Get("userAgreement");
		public static string privacyAgreement => Get("privacyAgreement");
		public static string logoutAgreement => Get("logoutAgreement");
		public static string cooperAgreement => Get("cooperAgreement");
	}
}
