/*
 * Fills the label with the gems spent (isConsume) or the recharge total, summed by MoneyRecords
 * between the activity's start and end, passed as strings from NoticeDatas.
 */
using UnityEngine;

/// <summary>
/// The recharge (or, with isConsume, the gem-consume) activity menu.
/// </summary>
public class MenuChinaAct : MonoBehaviour
{
	public bool isConsume;
	public UILabel amountLabel;

	public void Refresh()
	{
		ChinaAct act = isConsume ? ChinaAct.consumeAct : ChinaAct.rechargeAct;
		// Without an activity, the label keeps its old text.
		if (act == null)
		{
			return;
		}
		string start = string.Empty + NoticeDatas.GetApplicationMilliSecond(act.startTime);
		string end = string.Empty + NoticeDatas.GetApplicationMilliSecond(act.endTime);
		if (isConsume)
		{
			amountLabel.text = MoneyRecords.INSTANCE.GetGemAmount(start, end) + "宝石";
		}
		else
		{
			amountLabel.text = MoneyRecords.INSTANCE.GetRMBAmount(start, end) + "元";
		}
	}
}
