/*
 * Gates fullscreen ads behind a flag set by SetUnDoubleState and a cooldown, and passes
 * ad-completion callbacks to a one-shot holder that shows a property panel. Each allowed call
 * picks one of three ad paths from a counter and remote config. It then posts a scaled timer whose
 * tick reopens the gate after adCD. Each holder is cleared once it has been notified, so it must
 * be set again before the next ad.
 */
using SydaTia.Game;namespace Ixberex{public class GetPropertyMgr:TSingleton<GetPropertyMgr>{
#region Properties And Fields

private IGetPropertyHolder m_Holder;

private IGetPropertyHolderOfDouble m_HolderDouble;

private bool m_CanShowFull=true;

private int m_ShowFullTimer=-1;

private int m_MaxPopCount;

private bool m_UnDouble;

private int m_FullscreenAdCounter;

#endregion

public void Init()
{
m_MaxPopCount=TDCreditConstTable.GetKeyInt("DAILY_POP_COUNT");
m_CanShowFull=true;
}

public void SetHolder(IGetPropertyHolder holder)
{
m_Holder=holder;
}

public void SetHolderDouble(IGetPropertyHolderOfDouble holder)
{
m_HolderDouble=holder;
}

public void OnPropertyAdFinishSuccess(bool isClick)
{
if(m_Holder!=null)
{
m_Holder.ShowPropertyPanel();
m_Holder=null;
}
}

public void OnDoublePropertyAdFinishSuccess(bool isClick)
{
if(m_HolderDouble!=null)
{
m_HolderDouble.ShowPropertyPanel();
m_HolderDouble=null;
}
}

public void SetUnDoubleState(bool state)
{
m_UnDouble=state;
}

public void ShowFullscreenViewAd()
{
if(m_UnDouble && m_CanShowFull)
{
// The first branch is taken when ctrUpDuration is positive and the counter modulo it equals
// ctrUpStart. For example, duration 5 and start 2 select counts 2, 7, 12.
if(TSingleton<CreditRemoteConfMgr>.S.fullCtrHandler.ctrUpDuration>0 && m_FullscreenAdCounter%TSingleton<CreditRemoteConfMgr>.S.fullCtrHandler.ctrUpDuration==TSingleton<CreditRemoteConfMgr>.S.fullCtrHandler.ctrUpStart)
{
if(SydaTia.Game.GameExtensions.IsMixViewAdReady("FakeFullscreenMixView"))
{
TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditMixAdDisplayPanel,null,true);
}
// The counter advances even when that view is not ready, so the next call falls to the other
// branch.
m_FullscreenAdCounter+=1;
}
else
{
if(SydaTia.Game.GameExtensions.IsMixViewAdReady("FullscreenMixView"))
{
TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditMixAdDisplayPanel,null,false);
m_FullscreenAdCounter+=1;
}
else
{
TSingleton<AdsMgr>.S.ShowMixFullscreenAd("CoinMixFullscreen");
m_FullscreenAdCounter+=1;
}
}
CleanShowFullTimer();
m_ShowFullTimer=TMonoSingleton<Timer>.S.Post2Scale(OnShowFullTimerTick,TSingleton<CreditRemoteConfMgr>.S.fullAdHandler.adCD);
m_CanShowFull=false;
}
}

private void OnShowFullTimerTick(int count)
{
m_CanShowFull=true;
CleanShowFullTimer();
}

private void CleanShowFullTimer()
{
// Ids of zero or below are treated as no pending timer.
if(m_ShowFullTimer>0)
{
TMonoSingleton<Timer>.S.Cancel(m_ShowFullTimer);
}
}
}
}
