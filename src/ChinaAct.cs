using System;

/// <summary>
/// A recharge or consume activity: MoneyRecords' amounts between startTime and endTime count for it.
/// </summary>
public class ChinaAct
{
	public static ChinaAct rechargeAct;
	public static ChinaAct consumeAct;

	public DateTime startTime;
	public DateTime endTime;
	/// <summary>
	/// Set when a new amount was recorded.
	/// </summary>
	public bool hasNew;

	public void HaveNew()
	{
		hasNew = true;
	}
}
