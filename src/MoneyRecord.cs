/*
 * Keeps two persisted ledgers, one for RMB recharges and one for gem spending, and sums any ledger
 * over a time window. Recharge and ConsumeGems stamp each entry with the current application time
 * in milliseconds. They append it to the shared singleton, save that ledger to PlayerPrefs and
 * refresh the related menu if it exists. Each ledger is stored as LitJson text that is run through
 * CommonTools encoding under an encoded key. Load turns that text back into objects the first time
 * INSTANCE is read.
 */
using UnityEngine;

public class MoneyRecord
{
	/// <summary>
	/// Serialized whole by LitJson on every save, so each entry in it is rewritten to PlayerPrefs
	/// on every append.
	/// </summary>
	public System.Collections.Generic.List<RecordData> recordList = new System.Collections.Generic.List<RecordData>();

	/// <summary>
	/// Adds up every entry whose Time falls within the bounds, ends included, using CompareTime.
	/// For example, with entries at "100" (2), "150" (3) and "200" (5) and bounds "100" to "150",
	/// it returns 5. No match, or an empty list, gives 0.
	/// </summary>
	public float GetRecord(string utcStartTime, string utcEndTime)
	{
		RecordData start = new RecordData();
		start.Time = utcStartTime;
		RecordData end = new RecordData();
		end.Time = utcEndTime;
		int count = this.recordList.Count;
		float total = 0f;
		for (int i = 0; i < count; i++)
		{
			RecordData record = this.recordList[i];
			if (RecordData.CompareTime(record, start) >= 0 && RecordData.CompareTime(record, end) <= 0)
			{
				total += record.GetAmount();
			}
		}
		return total;
	}
}

public class RecordData
{
	public string Time = string.Empty;

	public string Amount = "0";

	public float GetAmount()
	{
		return float.Parse(this.Amount);
	}

	/// <summary>
	/// Orders two digit strings by value without parsing: the longer string is larger, and equal
	/// lengths are compared character by character. For example, "999" against "1000" returns -1 on
	/// length alone, and "1200" against "1100" returns 1 at the second character. This holds only
	/// for digits with no leading zeros or sign.
	/// </summary>
	public static int CompareTime(RecordData d1, RecordData d2)
	{
		if (d1.Time.Length > d2.Time.Length)
		{
			return 1;
		}
		if (d1.Time.Length < d2.Time.Length)
		{
			return -1;
		}
		int length = d1.Time.Length;
		for (int i = 0; i < length; i++)
		{
			char c = d1.Time[i];
			char c2 = d2.Time[i];
			if (c > c2)
			{
				return 1;
			}
			if (c < c2)
			{
				return -1;
			}
		}
		return 0;
	}
}

public class MoneyRecords
{
	public MoneyRecord rmbRecord;

	public MoneyRecord gemRecord;

	private static MoneyRecords _INSTANCE;

	/// <summary>
	/// The first read creates the instance and calls Load, so both ledgers are ready before any
	/// caller touches them.
	/// </summary>
	public static MoneyRecords INSTANCE
	{
		get
		{
			if (MoneyRecords._INSTANCE == null)
			{
				MoneyRecords._INSTANCE = new MoneyRecords();
				MoneyRecords._INSTANCE.Load();
			}
			return MoneyRecords._INSTANCE;
		}
	}

	public float GetGemAmount(string utcStartTime, string utcEndTime)
	{
		return this.gemRecord.GetRecord(utcStartTime, utcEndTime);
	}

	public float GetRMBAmount(string utcStartTime, string utcEndTime)
	{
		return this.rmbRecord.GetRecord(utcStartTime, utcEndTime);
	}

	/// <summary>
	/// Each ledger is read on its own. If reading or mapping throws, that ledger is reset to empty
	/// and saved at once, so the stored value becomes readable again, and the other ledger is not
	/// affected.
	/// </summary>
	public void Load()
	{
		try
		{
			string json = CommonTools.DecodeString(PlayerPrefs.GetString(CommonTools.EncodeString("RMBRecord"), "null"));
			this.rmbRecord = LitJson.JsonMapper.ToObject<MoneyRecord>(json);
		}
		catch (System.Exception ex)
		{
			Debug.Log(ex.StackTrace);
			this.rmbRecord = new MoneyRecord();
			this.SaveRMB();
		}
		try
		{
			string json = CommonTools.DecodeString(PlayerPrefs.GetString(CommonTools.EncodeString("GemRecord"), "null"));
			this.gemRecord = LitJson.JsonMapper.ToObject<MoneyRecord>(json);
		}
		catch (System.Exception ex)
		{
			Debug.Log(ex.StackTrace);
			this.gemRecord = new MoneyRecord();
			this.SaveGem();
		}
	}

	public void SaveRMB()
	{
		PlayerPrefs.SetString(CommonTools.EncodeString("RMBRecord"), CommonTools.EncodeString(LitJson.JsonMapper.ToJson(this.rmbRecord)));
	}

	public void SaveGem()
	{
		PlayerPrefs.SetString(CommonTools.EncodeString("GemRecord"), CommonTools.EncodeString(LitJson.JsonMapper.ToJson(this.gemRecord)));
	}

	/// <summary>
	/// The entry is stored and saved before the recharge activity is told. The menu is refreshed
	/// only when that activity exists and the menu and its recharge panel are present.
	/// </summary>
	public static void Recharge(float amount)
	{
		RecordData recordData = new RecordData();
		recordData.Time = string.Empty + NoticeDatas.GetApplicationMilliSecond(NoticeDatas.ApplicationNowTime);
		recordData.Amount = amount + string.Empty;
		MoneyRecords.INSTANCE.rmbRecord.recordList.Add(recordData);
		MoneyRecords.INSTANCE.SaveRMB();
		if (ChinaAct.rechargeAct != null)
		{
			ChinaAct.rechargeAct.HaveNew();
			if (Menu.INSTANCE != null && Menu.INSTANCE.mMenuRecharge != null)
			{
				Menu.INSTANCE.mMenuRecharge.Refresh();
			}
		}
	}

	public static void ConsumeGems(float amount)
	{
		RecordData recordData = new RecordData();
		recordData.Time = string.Empty + NoticeDatas.GetApplicationMilliSecond(NoticeDatas.ApplicationNowTime);
		recordData.Amount = amount + string.Empty;
		MoneyRecords.INSTANCE.gemRecord.recordList.Add(recordData);
		MoneyRecords.INSTANCE.SaveGem();
		if (ChinaAct.consumeAct != null)
		{
			ChinaAct.consumeAct.HaveNew();
			if (Menu.INSTANCE != null && Menu.INSTANCE.mMenuConsume != null)
			{
				Menu.INSTANCE.mMenuConsume.Refresh();
			}
		}
	}
}
