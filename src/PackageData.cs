/*
 * Describes one gift pack and decides whether it can be offered now. AddBuy raises two PlayerPrefs
 * counters, one for all time and one for today's date on the game clock. CheckAvailable reads
 * those counters back, along with owned guns, another pack's buys, a time window and the unlocked
 * block.
 */
using System;
using UnityEngine;

/// <summary>
/// One gift pack of the catalogue. Buys are counted in PlayerPrefs per pack and per pack and day.
/// </summary>
public class PackageData
{
	public static bool isChangePackages = false;

	public string name;
	public bool dataOnly;
	public int packageIndex;
	public float price;
	public float originPrice;
	public string discount;
	public string rewardString;
	public string descript;
	public bool isForceHide;
	public bool dependOnWeaponNoBuy;
	public string gunType;
	public bool multiBuy;
	public int DayBuyCount;
	public bool dependOnPackage;
	public int dependedPackageIndex;
	public bool dependOnFestival;
	public string festivalName;
	public bool haveDuration;
	public float duration;
	public DateTime startDateValue;
	public bool dependOnBlock;
	public int dependedBlockIndex;

	public PackageData(string name)
	{
		this.name = name;
	}

	static string BuyKey(int index)
	{
		return "PackBuy_" + index;
	}

	string DayBuyKey()
	{
		// The key holds the game clock's date, so each new day starts a fresh counter at 0.
		return BuyKey(packageIndex) + "_" + NoticeDatas.ApplicationNowTime.ToString("yyyyMMdd");
	}

	public void AddBuy()
	{
		PlayerPrefs.SetInt(BuyKey(packageIndex), PlayerPrefs.GetInt(BuyKey(packageIndex), 0) + 1);
		PlayerPrefs.SetInt(DayBuyKey(), PlayerPrefs.GetInt(DayBuyKey(), 0) + 1);
	}

	public bool CheckAvailable()
	{
		if (isForceHide)
		{
			return false;
		}
		if (dependOnWeaponNoBuy)
		{
			bool allOwned = true;
			// gunType is a comma-separated list of names, and the pack hides only when every gun
			// in it is owned.
			foreach (string gun in gunType.Split(','))
			{
				if (!ProfileGunData.GetGunData(gun).isOwned)
				{
					allOwned = false;
				}
			}
			if (allOwned)
			{
				return false;
			}
		}
		if (!multiBuy && PlayerPrefs.GetInt(BuyKey(packageIndex), 0) > 0)
		{
			return false;
		}
		// A DayBuyCount of 0 means there is no daily limit. With 2, the pack hides after the
		// second buy of a day.
		if (DayBuyCount > 0 && PlayerPrefs.GetInt(DayBuyKey(), 0) >= DayBuyCount)
		{
			return false;
		}
		if (dependOnPackage && PlayerPrefs.GetInt(BuyKey(dependedPackageIndex), 0) <= 0)
		{
			return false;
		}
		if (dependOnFestival || haveDuration)
		{
			// The pack shows from startDateValue for duration seconds. With duration 3600 it shows
			// for the first hour only.
			double used = (NoticeDatas.ApplicationNowTime - startDateValue).TotalSeconds;
			if (used < 0 || used >= duration)
			{
				return false;
			}
		}
		if (dependOnBlock && Profile.unlockedBlockIndex < dependedBlockIndex)
		{
			return false;
		}
		return true;
	}
}
