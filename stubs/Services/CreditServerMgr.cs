// Stand-in for the credit game server and its client: answers each request from Resources/CreditServer.txt and the request, points kept in CreditLocalData.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Ixberex
{
	public class CreditServerMgr : TSingleton<CreditServerMgr>
	{
		class Mission
		{
			public string id, limitType, name;
			public int limit, bonus, multiply;
		}

		/// <summary>What the server remembers: submit counts and points per mission (daily ones per day).</summary>
		public class State
		{
			public Dictionary<string, int> counts = new Dictionary<string, int>();
			public Dictionary<string, int> points = new Dictionary<string, int>();
			public int lastRecord;
		}

		List<Mission> m_Missions = new List<Mission>();
		Dictionary<string, CreditHttpPortData.Mission_Submit.Record> m_Records = new Dictionary<string, CreditHttpPortData.Mission_Submit.Record>();
		HashSet<string> m_Multiplied = new HashSet<string>();
		State m_State;
		float m_Latency;
		int m_InviteTotal, m_InviteValid;

		static string statePath => Path.Combine(Application.persistentDataPath, "CreditServer.json");

		public override void OnSingletonInit()
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", "CreditServer.txt");
			foreach (string line in File.ReadAllLines(path))
			{
				string[] cells = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (cells.Length == 0 || cells[0].StartsWith("#"))
				{
					continue;
				}
				switch (cells[0])
				{
					case "Latency": m_Latency = float.Parse(cells[1]); break;
					case "InviteTotal": m_InviteTotal = int.Parse(cells[1]); break;
					case "InviteValid": m_InviteValid = int.Parse(cells[1]); break;
					case "Mission":
						m_Missions.Add(new Mission { id = cells[1], limitType = cells[2], limit = int.Parse(cells[3]), bonus = int.Parse(cells[4]), multiply = int.Parse(cells[5]), name = cells.Length > 6 ? cells[6] : cells[1] });
						break;
				}
			}
			m_State = File.Exists(statePath) ? JsonSerializer.Deserialize<State>(File.ReadAllText(statePath), new JsonSerializerOptions { IncludeFields = true }) : new State();
		}

		public void MissionSubmit(string missionId)
		{
			MissionSubmit(missionId, 0, 0, 1);
		}

		/// <summary>bonus: the points the client asks for (0: the mission's own); param is not used here; times: completions.</summary>
		public void MissionSubmit(string missionId, int bonus, int param, int times)
		{
			Answer(() => Submit(missionId, bonus, Math.Max(1, times)));
		}

		/// <summary>Credits a verified record's points once more (multiply - 1 times); a record is multiplied once.</summary>
		public void MissionSubmitMultiple(string missionId, string recordId)
		{
			Answer(() =>
			{
				if (recordId == null || !m_Records.TryGetValue(recordId, out var rec) || rec.mission_id != missionId || rec.multiply <= 1 || !m_Multiplied.Add(recordId))
				{
					Log.w("[CreditServer] multiply refused: {0} {1}", missionId, recordId);
					return;
				}
				int delta = rec.bonus * (rec.multiply - 1);
				AddPoints(rec.mission_id, delta, FindMission(rec.mission_id));
				Log.i("[CreditServer] {0} record {1} multiplied: +{2}", missionId, recordId, delta);
			});
		}

		public void GetInviteRecord()
		{
			Answer(() => TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditInviteInfoFetched,
				new CreditHttpPortData.Get_Invitation_Record.SubData { total = m_InviteTotal, valid = m_InviteValid }));
		}

		/// <summary>The listed missions with the points the player got from each (today for daily ones).</summary>
		public void GetMissionInfo()
		{
			Answer(SendMissionInfo);
		}

		void SendMissionInfo()
		{
			var info = new CreditHttpPortData.Get_Mission_Info.DataReceive();
			foreach (var m in m_Missions)
			{
				m_State.points.TryGetValue(Key(m.id, m), out int pt);
				info.data.Add(new CreditHttpPortData.Get_Mission_Info.MissionInfo { limit_type = m.limitType, id = m.id, bonus = pt, name = m.name });
			}
			TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditMissionInfoFetched, info);
		}

		void Submit(string missionId, int bonus, int times)
		{
			Mission m = FindMission(missionId);
			if (m == null)
			{
				Log.w("[CreditServer] unknown mission {0}", missionId);
				return;
			}
			string key = Key(missionId, m);
			m_State.counts.TryGetValue(key, out int count);
			if (count + times > m.limit)
			{
				Log.i("[CreditServer] {0} refused: {1} of {2} ({3})", missionId, count, m.limit, m.limitType);
				var code = m.limitType == "daily" ? CreditResponseDataCode.CODE_MISSION_DAILY_COUNT : CreditResponseDataCode.CODE_MISSION_GLOBAL_COUNT;
				TSingleton<CreditTaskMgr>.S.HandleMissionFailed((int)code, missionId);
				return;
			}
			int delta = (bonus > 0 ? bonus : m.bonus) * times;
			if (DataClassHandler<CreditLocalData>.data.GetPts() + delta < 0)
			{
				Log.i("[CreditServer] {0} refused: too few points", missionId);
				return;
			}
			m_State.counts[key] = count + times;
			var rec = new CreditHttpPortData.Mission_Submit.Record { mission_id = missionId, id = "r" + (++m_State.lastRecord), bonus = delta, multiply = m.multiply };
			m_Records[rec.id] = rec;
			AddPoints(missionId, delta, m);
			Log.i("[CreditServer] {0} verified: record {1}, {2} points", missionId, rec.id, delta);
			TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditMissionVerified, new CreditHttpPortData.Mission_Submit.SubData { record = rec, coin_delta = delta });
			SendMissionInfo();
		}

		void AddPoints(string missionId, int delta, Mission m)
		{
			string key = Key(missionId, m);
			m_State.points.TryGetValue(key, out int pt);
			m_State.points[key] = pt + delta;
			File.WriteAllText(statePath, JsonSerializer.Serialize(m_State, new JsonSerializerOptions { IncludeFields = true }));
			DataClassHandler<CreditLocalData>.data.AddPts(delta);
		}

		Mission FindMission(string missionId)
		{
			return m_Missions.Find(x => x.id == missionId);
		}

		static string Key(string missionId, Mission m)
		{
			return m.limitType == "daily" ? CreditUtils.Today() + "|" + missionId : missionId;
		}

		/// <summary>Answers after the network latency, then the client drops its connecting panel.</summary>
		void Answer(Action answer)
		{
			TMonoSingleton<Timer>.S.Post2Really(n =>
			{
				answer();
				TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(CreditUI.CreditServerConnectPanel);
			}, m_Latency, 1);
		}
	}
}
