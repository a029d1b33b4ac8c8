/*
 * Keeps local mission, achievement and jackpot-task data in line with server mission data, and
 * turns mission submit results into reward panels, analytics events and sign-in state. Init must
 * run first, because it registers every event handler and starts the local tasks. Mission info is
 * applied only after both a mission-info fetch and a coin-damp config fetch have arrived, in
 * either order. Verified missions are dispatched by id, with exact ids first and substring checks
 * after. HandleMissionFailed maps server limit codes to local state and a notice.
 */
using System;
using SydaTia.Game;using Ixberex;namespace Ixberex{public class CreditTaskMgr:TSingleton<CreditTaskMgr>{
#region Property And Field

/// <summary>
/// May stay null. Every use checks it first, so without a validator the level-5 report and
/// config-task rewards are skipped.
/// </summary>
private CreditGameParamValidator m_Validator;

/// <summary>
/// Holds the latest mission-info event args. Element 0 must be a Get_Mission_Info.DataReceive, and
/// a null value also blocks OnCreditTaskTrigger.
/// </summary>
private object[] m_ArgsMissionInfo;

/// <summary>
/// Opens the gate at 2. For example, mission info arriving first gives 1, and coin-damp arriving
/// next gives 2, so the info is applied. Every coin-damp event adds 1.
/// </summary>
private int m_FetchCount;

#endregion

public void Init()
{
TSingleton<EventSystem>.S.Register<CreditEventID>(CreditEventID.OnCreditMissionInfoFetched,OnCreditMissionInfoFetched);
TSingleton<EventSystem>.S.Register<CreditEventID>(CreditEventID.OnCreditRemoteConfFetched_CoinDamp,OnCreditRemoteConfFetched_CoinDamp);
TSingleton<EventSystem>.S.Register<CreditEventID>(CreditEventID.OnCreditMissionVerified,OnCreditMissionVerified);
TSingleton<EventSystem>.S.Register<CreditEventID>(CreditEventID.OnCreditRequestTimeout,OnCreditTimeout);
TSingleton<EventSystem>.S.Register<CreditEventID>(CreditEventID.OnCreditTaskTrigger,OnCreditTaskTrigger);
DataClassHandler<CreditLocalData>.data.taskData.StartTasks();
}

[Obsolete]
public void CheckAttended()
{
if(DataClassHandler<CreditLocalData>.data.taskData.isAttender && DataClassHandler<CreditLocalData>.data.taskData.AttendOverDay())
{
// The coin amount is the larger of attenderNum and 1440 times RandomHelper.Range(10,20). For
// example, attenderNum 5000 with a roll of 12 gives 17280, so the panel gets 518400 and 17280
// times a factor between 0.5 and 0.6.
int coin=UnityEngine.Mathf.Max(DataClassHandler<CreditLocalData>.data.taskData.attenderNum,1440*RandomHelper.Range(10,20));
TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditJackpotPopPanel,null,coin*30,coin*RandomHelper.Range(0.5f,0.6f));
DataClassHandler<CreditLocalData>.data.taskData.ResetAttend();
}
}

private void OnCreditMissionInfoFetched(int key,params object[] args)
{
// Only the first mission info counts toward the gate. The counter is never reset, so every
// fetch once the gate is open re-applies the mission info right away.
if(m_ArgsMissionInfo==null)
{
m_FetchCount+=1;
}
m_ArgsMissionInfo=args;
if(m_FetchCount>=2)
{
UpdateMissionInfo();
}
}

private void OnCreditRemoteConfFetched_CoinDamp(int key,params object[] args)
{
m_FetchCount+=1;
if(m_FetchCount>=2)
{
UpdateMissionInfo();
}
}

private void OnCreditTimeout(int key,params object[] args)
{
// Empty or null args show no popup.
if(args!=null&& args.Length>0)
{
TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditCommonPopPanel,null,"网络请求超时，请重试");
}
}

private void OnCreditTaskTrigger(int key,params object[] args)
{
if(m_ArgsMissionInfo!=null&& args.Length>0)
{
// args[0] is turned into a string before it is parsed as an enum.
CreditTaskType taskT=args[0].ToString().GetStringEnum<CreditTaskType>();
if(taskT==CreditTaskType.CheckMaxLvlUp)
{
if(m_Validator!=null && m_Validator.IsLevelReportEvt(5))
{
TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("unlock_new_lvl_5");
}
}
}
}

#region Public Methods
public void RegisterValidator(CreditGameParamValidator validator)
{
m_Validator=validator;
}

#endregion

private void UpdateMissionInfo()
{
if(m_ArgsMissionInfo!=null && m_ArgsMissionInfo.Length>0)
{
// The cast requires element 0 to be a DataReceive; any other type throws here.
CreditHttpPortData.Get_Mission_Info.DataReceive data=(CreditHttpPortData.Get_Mission_Info.DataReceive)m_ArgsMissionInfo[0];
for(var i=0;i<data.data.Count;i++)
{
string limitType=data.data[i].limit_type;

// For global entries, an achievement match updates points and skips the jackpot lookup through
// continue. Otherwise only a jackpot task description is updated.
if(limitType=="global")
{
TDCreditAchievement achievementConf=TDCreditAchievementTable.GetAchievementConf(data.data[i].id);
if(achievementConf!=null)
{
DataClassHandler<CreditLocalData>.data.achievementData.GetAchieveRecorder(achievementConf.id).UpdatePt((int)data.data[i].bonus);
continue;
}
var jpTaskConf=TDCreditJPTaskTable.GetAchievementConf(data.data[i].id);
if(jpTaskConf==null)
{
continue;
}
DataClassHandler<CreditJackpotData>.data.GetCreditJPTaskDatas()[jpTaskConf.id].UpdateDes(data.data[i].name);
}
else if(limitType=="daily")
{
string missionId=data.data[i].id;
// Every task config is scanned and compared by its staged server id, so each config that maps to
// the same mission id has its points updated.
for(int j=0;j<TDCreditTaskTable.dataList.Count;j++)
{
string serverId=TDCreditTaskTable.dataList[j].serverId;

if(CreditUtils.GetStagedMissionId(serverId)==missionId)
{
TDCreditTask taskConf=TDCreditTaskTable.GetTaskConf(serverId);
if(taskConf!=null)
{
DataClassHandler<CreditLocalData>.data.taskData.GetDailyMap()[taskConf.id].UpdatePt((int)data.data[i].bonus);
}
}
}
// For daily entries, the jackpot description is updated whether or not a task config matched.
var jpTaskConf=TDCreditJPTaskTable.GetAchievementConf(data.data[i].id);
if(jpTaskConf!=null)
{
DataClassHandler<CreditJackpotData>.data.GetCreditJPTaskDatas()[jpTaskConf.id].UpdateDes(data.data[i].name);
}
}
}
}
}

private void OnCreditMissionVerified(int key,params object[] args)
{
if(args!=null && args.Length>0)
{
CreditHttpPortData.Mission_Submit.SubData data=(CreditHttpPortData.Mission_Submit.SubData)args[0];
if(data==null)
{
return;
}

// Exact ids return early, so the substring chain below only sees other ids.
switch(data.record.mission_id)
{
case "daily_Task":
if(data.coin_delta>0)
{
TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.GetPropertyPanel,null,PropertyType.Coin,data.coin_delta,true);
TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ShowAD","0");
}
return;
case "daily_wheel1":
case "daily_wheel3":
case "daily_wheel5":
if(data.coin_delta>0)
{
TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.GetPropertyPanel,null,PropertyType.Coin,data.coin_delta,true);
TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ShowAD","5");
}
return;
case "daily_dropcoin":
if(data.coin_delta>0)
{
TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.GetPropertyPanel,null,PropertyType.Coin,data.coin_delta,true,data.record.mission_id,data.record.id);
}
return;
case "daily_popcoin":
// Shown even when coin_delta is zero.
TSingleton<FloatMessage>.S.ShowMsg($"金币+{data.coin_delta}");
return;
case "egg":
if(data.coin_delta>0)
{
TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.GetPropertyPanel,null,PropertyType.Coin,data.coin_delta);
}
return;
case "act_coinsbox":
// Unlike the other cases, this panel opens without a positive-delta check.
TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.GetPropertyPanel,null,PropertyType.Coin,data.coin_delta);
return;
default:
break;
}

// Order matters. For example, "act_egg_x" contains "egg" and not "daily", so it opens the egg
// panel and never reaches the act_ branch.
if(data.record.mission_id.Contains("newcar_"))
{
TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.LevelUpPanel,null,data.record.mission_id,data.record.id);
}
else if(data.record.mission_id.Contains("sign_"))
{
TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.GetPropertyPanel,null,PropertyType.Coin,data.coin_delta,true,data.record.mission_id,data.record.id);
DataClassHandler<CreditLocalData>.data.signData.DoSign();
TSingleton<EventSystem>.S.Send<CreditEventID>(CreditEventID.OnCreditDoSign);
TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("DoSign",data.record.mission_id);
TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ShowAD","2");
}
else if(data.record.mission_id.Contains("egg") && !data.record.mission_id.Contains("daily"))
{
TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.GetPropertyPanel,null,PropertyType.Coin,data.coin_delta);
}
else if(data.record.mission_id.Contains("daily_dropcoin"))
{
TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.GetPropertyPanel,null,PropertyType.Coin,data.coin_delta,true,data.record.mission_id,data.record.id);
}
else if(data.record.mission_id.Contains("act_"))
{
TSingleton<EventSystem>.S.Send<CreditEventID>(CreditEventID.OnJackPotActDone,data.record.mission_id,data.record.id);
}
else
{
CheckConfTaskCompletion(data);
}
// Runs after the chain, so "act_chancedaily" has already sent OnJackPotActDone before the jackpot
// data is reset.
if(data.record.mission_id.Equals("act_chancedaily"))
{
DataClassHandler<CreditJackpotData>.data.ResetData();
}
}
}

private void CheckConfTaskCompletion(CreditHttpPortData.Mission_Submit.SubData data)
{
// Runs only when a validator exists and reports that it did not handle the mission as a game item.
if(m_Validator!=null && !m_Validator.HandleGameItemMission(data))
{
// Maps the submitted id back to a config id. Daily tasks are tried first, then achievements.
string taskId=CreditUtils.GetOriginMissionId(data.record.mission_id);

TDCreditTask taskConf=TDCreditTaskTable.GetTaskConf(taskId);
if(taskConf!=null)
{
DataClassHandler<CreditLocalData>.data.taskData.GetDailyMap()[taskConf.id].GetReward();

// The flag passed here is true only when the record's multiply is above 1.
TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.GetPropertyPanel,null,PropertyType.Coin,data.record.bonus,data.record.multiply>1,
data.record.mission_id,data.record.id);

return;
}

TDCreditAchievement achieveConf=TDCreditAchievementTable.GetAchievementConf(taskId);
if(achieveConf!=null)
{
DataClassHandler<CreditLocalData>.data.achievementData.GetAchieveRecorder(achieveConf.id).GetReward();

TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.GetPropertyPanel,null,PropertyType.Coin,data.record.bonus);
}
}
}

public void HandleMissionFailed(int code,string missionId)
{
// Codes other than the daily and global count limits are ignored.
switch((CreditResponseDataCode)code)
{
case CreditResponseDataCode.CODE_MISSION_DAILY_COUNT:
HandleDailyMissionFailed(missionId);
break;
case CreditResponseDataCode.CODE_MISSION_GLOBAL_COUNT:
HandleGlobalMissionFailed(missionId);
break;
default:
break;
}
}

private void HandleGlobalMissionFailed(string missionId)
{
// A global-count failure on a sign mission means the server already has the sign-in. The local
// sign is recorded and OnCreditDoSign is sent so listeners match the server.
if(missionId.Contains("sign_"))
{
DataClassHandler<CreditLocalData>.data.signData.DoSign();

TSingleton<EventSystem>.S.Send<CreditEventID>(CreditEventID.OnCreditDoSign);

TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditCommonPopPanel,null,"今天已经签过到啦,请勿重复签到");
}
else
{
TDCreditAchievement achieveConf=TDCreditAchievementTable.GetAchievementConf(missionId);
if(achieveConf!=null)
{
DataClassHandler<CreditLocalData>.data.achievementData.GetAchieveRecorder(achieveConf.id).GetReward();

TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditCommonPopPanel,null,"这个任务奖励已经领取过啦");
}
}
}

private void HandleDailyMissionFailed(string missionId)
{
bool showLimitNotice=false;

// Follows the same id order as OnCreditMissionVerified, so one mission id is classed the same way
// in both places.
if(missionId=="daily_dropcoin" || missionId=="daily_popcoin" || missionId=="egg")
{
showLimitNotice=true;
}
else if(missionId.Contains("egg") && !missionId.Contains("daily"))
{
showLimitNotice=true;
}
else if(missionId.Contains("daily_dropcoin"))
{
showLimitNotice=true;
}
else if(missionId.Contains("act_"))
{
// "act_chancedaily" gets no notice. "act_chancevideo" also has its current count set to 10, and
// the data is marked dirty so the change is kept.
if(!missionId.Equals("act_chancedaily"))
{
showLimitNotice=true;
}
if(missionId.Equals("act_chancevideo"))
{
DataClassHandler<CreditJackpotData>.data.m_ADTask.current=10;
DataClassHandler<CreditJackpotData>.data.SetDataDirty();
}
}
else
{
// Other ids show a notice only when a daily task config matches, and that task is marked as
// rewarded first.
TDCreditTask taskConf=TDCreditTaskTable.GetTaskConf(CreditUtils.GetOriginMissionId(missionId));
if(taskConf!=null)
{
DataClassHandler<CreditLocalData>.data.taskData.GetDailyMap()[taskConf.id].GetReward();
showLimitNotice=true;
}
}
if(showLimitNotice)
{
TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditCommonPopPanel,null,"当前奖励超出每日领取次数上限");
}
}

}
}
