using UnityEngine;
using LitJson;

/// <summary>
/// The player's profile. Every value but the two headshot counts (kept in memory) is read and
/// written straight through PlayerPrefs.
/// </summary>
public class Profile
{
	public const int DailyCasinoNum = 5;

	public static SafeInt pistolHeadshotCount = new SafeInt(0);
	public static SafeInt headShotSniperCount = new SafeInt(0);

	/// <summary>
	/// The player's gems.
	/// </summary>
	public static int Gold
	{
		get { return PlayerPrefs.GetInt("Gold", 0); }
		set { PlayerPrefs.SetInt("Gold", value); }
	}

	/// <summary>
	/// Spending (a negative delta) is recorded in MoneyRecords.
	/// </summary>
	public static void UpdateGold(int delta)
	{
		Gold += delta;
		if (delta < 0)
		{
			MoneyRecords.ConsumeGems(-delta);
		}
	}

	static string Today()
	{
		return TimeData.ApplicationNowTime.ToString("yyyyMMdd");
	}

	/// <summary>
	/// Today's remaining spins; on a new day it reads DailyCasinoNum again.
	/// </summary>
	public static int dailyCasinoCount
	{
		get
		{
			if (PlayerPrefs.GetString("casinoDay", string.Empty) != Today())
			{
				return DailyCasinoNum;
			}
			return PlayerPrefs.GetInt("dailyCasinoCount", DailyCasinoNum);
		}
		set
		{
			PlayerPrefs.SetString("casinoDay", Today());
			PlayerPrefs.SetInt("dailyCasinoCount", value);
		}
	}

	/// <summary>
	/// Saves today's spins done, the daily casino task's progress.
	/// </summary>
	public static void UpdateDailyTask()
	{
		PlayerPrefs.SetInt("dailyTaskCasino", DailyCasinoNum - dailyCasinoCount);
	}

	public static bool isUserLogin
	{
		get { return PlayerPrefs.GetInt("isUserLogin", 0) == 1; }
		set { PlayerPrefs.SetInt("isUserLogin", value ? 1 : 0); }
	}

	public static int bornYear
	{
		get { return PlayerPrefs.GetInt("bornYear", 0); }
		set { PlayerPrefs.SetInt("bornYear", value); }
	}

	public static int unlockedBlockIndex
	{
		get { return PlayerPrefs.GetInt("unlockedBlockIndex", 0); }
	}

	public static void SetSaleData()
	{
		PlayerPrefs.SetString("SaleData", SaleControl.current == null ? string.Empty : JsonMapper.ToJson(SaleControl.current));
		PlayerPrefs.SetString("SaleStartTime", SaleControl.packageStartTime.Ticks.ToString());
	}

	/// <summary>
	/// Restores the sale saved by SetSaleData.
	/// </summary>
	public static void Load()
	{
		string sale = PlayerPrefs.GetString("SaleData", string.Empty);
		SaleControl.current = sale == string.Empty ? null : JsonMapper.ToObject<SaleData>(sale);
		SaleControl.packageStartTime = new System.DateTime(long.Parse(PlayerPrefs.GetString("SaleStartTime", "0")));
	}

	/// <summary>
	/// Grants "name,count;..." : gold is gems, a gun ("AK47,AK47" or the slot's "m60,1") becomes owned, "texture,X" unlocks
	/// the skin X, any other item is counted.
	/// </summary>
	public static void GrantReward(string rewardString)
	{
		foreach (string entry in rewardString.Split(new char[]{';'}, System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = entry.Split(',');
			GunData gun = ProfileGunData.GetGunData(kv[0]);
			if (kv[0] == "gold")
			{
				UpdateGold(int.Parse(kv[1]));
			}
			else if (kv[0] == "texture")
			{
				PlayerPrefs.SetInt("texture_" + kv[1], 1);
			}
			else if (gun != null)
			{
				gun.isOwned = true;
			}
			else
			{
				PlayerPrefs.SetInt("item_" + kv[0], PlayerPrefs.GetInt("item_" + kv[0], 0) + int.Parse(kv[1]));
			}
		}
	}
}
