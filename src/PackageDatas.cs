/*
 * Builds a fixed, static catalog of purchasable gift packages and answers questions about it.
 * LoadDatas fills alllist once with 27 packages, whose packageIndex runs 0 to 26 in list order.
 * The index-based getters rely on that order. GetAvailablePackages loads the catalog on demand.
 * When PackageData.isChangePackages is set, it first applies ChangePackages, then keeps the
 * packages whose CheckAvailable passes. RandomTopPackage picks among the available packages with
 * indexes 21 to 25.
 */
using System.Collections.Generic;

public class PackageDatas
{
	/// <summary>
	/// Each constant equals the packageIndex of a catalog entry, which is also its position in
	/// alllist, so each can be passed straight to the index-based getters.
	/// </summary>
	public const int PK_AK47 = 0;

	public const int PK_WuQiDaShi = 15;

	public const int PK_MP5 = 2;

	public const int PK_M4 = 3;

	public const int PK_AUG = 4;

	public const int PK_M249 = 5;

	public const int PK_AWP = 6;

	public const int PK_BaoXiang = 7;

	public const int PK_DaoJu = 8;

	public const int PK_MeiRiXianGou = 14;

	public const int PK_ChaoShen = 18;

	public const int PK_JingYuManTang = 21;

	public const int PK_MengHuanJinLun = 22;

	public const int PK_SiShen = 23;

	public const int PK_Elune = 24;

	public const int PK_WuJing = 25;

	public const int PK_XiaRi = 26;

	public static PackageData festivalPackage = null;

	/// <summary>
	/// Shared catalog filled once by LoadDatas. Entries are changed in place by ChangePackages, and
	/// the same objects are returned by GetAvailablePackages.
	/// </summary>
	public static List<PackageData> alllist = new List<PackageData>();

	/// <summary>
	/// Returns at once if the catalog already holds entries, so repeated calls never add
	/// duplicates.
	/// </summary>
	public static void LoadDatas()
	{
		if (alllist.Count > 0)
		{
			return;
		}
		alllist.Clear();
		// rewardString entries are separated by semicolons, and each entry is a comma-separated
		// pair. A weapon entry repeats its name, and a "texture" entry names the weapon whose skin
		// it grants.
		PackageData item = new PackageData("AK47礼包")
		{
			dataOnly = true,
			packageIndex = 0,
			price = 12f,
			originPrice = 24f,
			discount = "5",
			rewardString = "AK47,AK47;gold,20;silver,30;cash,6000",
			descript = "新人福利，限时抢购，低于五折，送稀有银币",
			isForceHide = false,
			dependOnWeaponNoBuy = true,
			gunType = "AK47"
		};
		// This is the package that indexes 8 and 14 name as dependedPackageIndex, and the one
		// ChangePackages force-hides.
		PackageData item2 = new PackageData("1角特惠")
		{
			packageIndex = 1,
			price = 0.1f,
			originPrice = 9f,
			rewardString = "bloodbox,2;ammobox,2;inject,2;bullet,2",
			descript = "仅需0.1元即可获得超值道具礼包，助你轻松过关",
			isForceHide = false
		};
		PackageData item3 = new PackageData("MP5礼包")
		{
			packageIndex = 2,
			price = 18f,
			originPrice = 22f,
			discount = "8",
			rewardString = "MP5,MP5;cash,10000",
			descript = "仅需18元即可获得厉害的武器，助你轻松过关",
			dependOnWeaponNoBuy = true,
			gunType = "MP5"
		};
		PackageData item4 = new PackageData("M4礼包")
		{
			dataOnly = true,
			packageIndex = 3,
			price = 29f,
			originPrice = 140f,
			discount = "2",
			rewardString = "M4,M4;gold,50;cash,20000;silver,100",
			descript = "能力进阶，武器换新，优惠超50%，还有大量稀有银币",
			dependOnWeaponNoBuy = true,
			gunType = "M4"
		};
		PackageData item5 = new PackageData("AUG礼包")
		{
			dataOnly = true,
			packageIndex = 4,
			price = 60f,
			originPrice = 120f,
			discount = "5",
			rewardString = "AUG,AUG;gold,100;cash,80000",
			descript = "高手必备，点射神器，五折出售",
			dependOnWeaponNoBuy = true,
			gunType = "AUG"
		};
		PackageData item6 = new PackageData("M249礼包")
		{
			dataOnly = true,
			packageIndex = 5,
			price = 150f,
			originPrice = 300f,
			discount = "5",
			rewardString = "M249,M249;gold,800;cash,100000",
			descript = "绝版神器，横扫僵尸，势如破竹，通关必备，福利五折",
			dependOnWeaponNoBuy = true,
			gunType = "M249"
		};
		PackageData item7 = new PackageData("AWP礼包")
		{
			packageIndex = 6,
			price = 120f,
			originPrice = 280f,
			discount = "4_5",
			rewardString = "AWP,AWP;silver,100",
			descript = "狙击之王，非你莫属，银币在手，通关不愁",
			dependOnWeaponNoBuy = true,
			gunType = "AWP"
		};
		// Besides package 14, this is the only package given a DayBuyCount, here 2.
		PackageData item8 = new PackageData("宝箱礼包")
		{
			packageIndex = 7,
			price = 29f,
			originPrice = 90f,
			discount = "3",
			rewardString = "boxgold,3;boxsilver,5;boxcopper,11",
			descript = "宝箱中有金币，钻石和武器贴花，每日限购两次",
			multiBuy = true,
			DayBuyCount = 2
		};
		PackageData item9 = new PackageData("道具礼包")
		{
			packageIndex = 8,
			price = 19f,
			originPrice = 35f,
			discount = "5_5",
			rewardString = "grenade,10;bloodbox,5;ammobox,5;inject,5;bullet,5",
			dependOnPackage = true,
			dependedPackageIndex = 1,
			descript = "道具促销，仅需19元，超强体验，物超所值",
			multiBuy = true
		};
		// Indexes 9 to 13 are the festival packages. Each sets dependOnFestival and haveDuration
		// and has its own festivalName.
		PackageData item10 = new PackageData("端午礼包")
		{
			packageIndex = 9,
			price = 29f,
			originPrice = 50f,
			rewardString = "zongzi,10;cash,10000;gold,100;silver,5",
			dependOnFestival = true,
			festivalName = "duanwu",
			haveDuration = true,
			descript = "端午礼包福利畅享!每个粽子内含道具，金币，宝石等物品哦!",
			multiBuy = true
		};
		PackageData item11 = new PackageData("中秋礼包")
		{
			packageIndex = 10,
			price = 29f,
			originPrice = 50f,
			rewardString = "yuebing,10;cash,10000;gold,100;silver,5",
			dependOnFestival = true,
			festivalName = "zhongqiu",
			haveDuration = true,
			descript = "中秋礼包福利畅享!每个月饼内含道具，金币，宝石等物品哦!",
			multiBuy = true
		};
		PackageData item12 = new PackageData("圣诞礼包")
		{
			packageIndex = 11,
			price = 29f,
			originPrice = 50f,
			rewardString = "socks,10;cash,10000;gold,100;silver,5",
			dependOnFestival = true,
			festivalName = "shengdan",
			haveDuration = true,
			descript = "圣诞礼包福利畅享!每个圣诞袜内含道具，金币，宝石等物品哦!",
			multiBuy = true
		};
		PackageData item13 = new PackageData("春节礼包")
		{
			packageIndex = 12,
			price = 29f,
			originPrice = 50f,
			rewardString = "hongbao,10;cash,10000;gold,100;silver,5",
			dependOnFestival = true,
			festivalName = "chunjie",
			haveDuration = true,
			descript = "春节礼包福利畅享!每个红包内含道具，金币，宝石等物品哦!",
			multiBuy = true
		};
		PackageData item14 = new PackageData("节日礼包")
		{
			packageIndex = 13,
			price = 25f,
			originPrice = 45f,
			rewardString = "boxsilver,1;boxcopper,20;cash,10000;gold,100;silver,5",
			dependOnFestival = true,
			festivalName = "qita",
			haveDuration = true,
			descript = "节日礼包福利畅享!每个宝箱内含道具，金币，宝石等物品哦!",
			multiBuy = true
		};
		PackageData item15 = new PackageData("每日限购礼包")
		{
			dataOnly = true,
			packageIndex = 14,
			DayBuyCount = 1,
			price = 19f,
			originPrice = 48f,
			discount = "4",
			dependOnPackage = true,
			dependedPackageIndex = 1,
			rewardString = "gold,260;silver,20;cash,6000;grenade,2;bullet,2;bloodbox,3",
			descript = "金币宝石银币道具应有尽有，每日只可 购买一次",
			multiBuy = true
		};
		// gunType can list more than one weapon, separated by commas, matching the weapons granted
		// in rewardString.
		PackageData item16 = new PackageData("武器大师礼包")
		{
			packageIndex = 15,
			price = 29f,
			originPrice = 65f,
			discount = "4_5",
			rewardString = "Ghost,Ghost;texture,Ghost;M21,M21;texture,M21;ammobox,5",
			descript = "这是最帅的僵尸猎手才配拥有的武器!\n冲锋枪和狙击枪组合套，附赠绝版精美皮肤!",
			dependOnWeaponNoBuy = true,
			gunType = "Ghost,M21"
		};
		PackageData item17 = new PackageData("顶级套装礼包")
		{
			packageIndex = 16,
			price = 160f,
			originPrice = 540f,
			discount = "3",
			rewardString = "M60,M60;AWP,AWP;cash,100000;silver,300",
			descript = "顶级土豪必备，击败一切僵尸!",
			dependOnWeaponNoBuy = true,
			gunType = "M60,AWP"
		};
		PackageData item18 = new PackageData("超值礼包")
		{
			packageIndex = 17,
			price = 28f,
			originPrice = 80f,
			discount = "3_5",
			rewardString = "M249,M249;cash,10000",
			descript = "高级武器低价出售，超值！超值！",
			dependOnWeaponNoBuy = true,
			gunType = "M249"
		};
		PackageData item19 = new PackageData("超神礼包")
		{
			packageIndex = 18,
			price = 30f,
			originPrice = 90f,
			discount = "3",
			rewardString = "M60,M60;cash,10000",
			descript = "God Like! 拥有她，即刻超神！",
			dependOnWeaponNoBuy = true,
			gunType = "M60"
		};
		PackageData item20 = new PackageData("暴走礼包")
		{
			packageIndex = 19,
			price = 30f,
			originPrice = 85f,
			discount = "3_5",
			rewardString = "UTS15,UTS15;cash,10000",
			descript = "最强大的喷子，用口水也能消灭僵尸",
			dependOnWeaponNoBuy = true,
			gunType = "UTS15"
		};
		PackageData item21 = new PackageData("P99礼包")
		{
			packageIndex = 20,
			price = 30f,
			originPrice = 85f,
			discount = "3_5",
			rewardString = "P99,P99;cash,10000",
			descript = "打僵尸，我只要一枪，完美射击！",
			dependOnWeaponNoBuy = true,
			gunType = "P99"
		};
		PackageData item22 = new PackageData("金玉满堂礼包")
		{
			dataOnly = true,
			packageIndex = 21,
			price = 68f,
			rewardString = "Dragon,Dragon;texture,Dragon;boxgold,3;bullet,10;gold,100;cash,30000",
			descript = "神龙附体\n专克尸王\n武器加赠典藏黄金版贴花\n新品特卖，限时三折",
			dependOnWeaponNoBuy = true,
			gunType = "Dragon"
		};
		PackageData item23 = new PackageData("梦幻金轮礼包")
		{
			dataOnly = true,
			packageIndex = 22,
			price = 98f,
			rewardString = "Cakra,Cakra;texture,Cakra;gold,200;cash,10000;boxgold,3;ammobox,5",
			descript = "精金锻造，灵石充能  金轮现世，群尸俯首  武器加赠魔能特效贴花",
			dependOnWeaponNoBuy = true,
			gunType = "Cakra"
		};
		PackageData item24 = new PackageData("死神礼包")
		{
			dataOnly = true,
			packageIndex = 23,
			price = 98f,
			rewardString = "Death,Death;texture,Death;cash,10000;boxgold,3;ammobox,10",
			descript = "沾有死神气息的强力武器，礼包附赠绝版熔岩特效皮肤，限时五折",
			dependOnWeaponNoBuy = true,
			gunType = "Death"
		};
		PackageData item25 = new PackageData("月神礼包")
		{
			dataOnly = true,
			packageIndex = 24,
			price = 98f,
			rewardString = "Elune,Elune;texture,Elune;boxgold,3;cash,100000",
			descript = "这是来自月神艾露恩的馈赠，解封终极皮肤，附送十万金币",
			dependOnWeaponNoBuy = true,
			gunType = "Elune"
		};
		// The only package that sets dependOnBlock, with dependedBlockIndex 1.
		PackageData item26 = new PackageData("无尽礼包")
		{
			dataOnly = true,
			packageIndex = 25,
			price = 68f,
			rewardString = "MGL-140,MGL-140;texture,MGL-140;bloodbox,9;ammobox,9;cash,30000",
			descript = "无尽模式专用武器礼包，限时折扣出售。",
			dependOnWeaponNoBuy = true,
			gunType = "MGL-140",
			dependOnBlock = true,
			dependedBlockIndex = 1
		};
		PackageData item27 = new PackageData("夏日礼包")
		{
			dataOnly = true,
			packageIndex = 26,
			price = 68f,
			rewardString = "SELVA,SELVA;texture,SELVA;boxgold,3;bullet,5;gold,100;cash,60000",
			descript = "“激情夏日”活动专属武器礼包，附赠宝箱、贴花、子弹以及大量宝石金币，限时优惠",
			dependOnWeaponNoBuy = true,
			gunType = "SELVA"
		};
		// The order of these adds sets each package's position, and it must match packageIndex 0
		// to 26. GetPackageMultipay, GetPackageReward and GetPackagePrice look packages up by
		// position.
		alllist.Add(item);
		alllist.Add(item2);
		alllist.Add(item3);
		alllist.Add(item4);
		alllist.Add(item5);
		alllist.Add(item6);
		alllist.Add(item7);
		alllist.Add(item8);
		alllist.Add(item9);
		alllist.Add(item10);
		alllist.Add(item11);
		alllist.Add(item12);
		alllist.Add(item13);
		alllist.Add(item14);
		alllist.Add(item15);
		alllist.Add(item16);
		alllist.Add(item17);
		alllist.Add(item18);
		alllist.Add(item19);
		alllist.Add(item20);
		alllist.Add(item21);
		alllist.Add(item22);
		alllist.Add(item23);
		alllist.Add(item24);
		alllist.Add(item25);
		alllist.Add(item26);
		alllist.Add(item27);
	}

	/// <summary>
	/// Gathers the available packages with indexes 21 to 25 and gives each the same weight of 1 in
	/// a RandomList. It then returns the index that RandomValue draws. For example, if only 22 and
	/// 24 pass CheckAvailable, one of those two is returned. If none of them is available, the
	/// result is -1.
	/// </summary>
	public static int RandomTopPackage()
	{
		List<int> candidates = new List<int>();
		List<float> weights = new List<float>();
		foreach (PackageData current in GetAvailablePackages())
		{
			if (current.packageIndex == 21 || current.packageIndex == 22 || current.packageIndex == 23 || current.packageIndex == 24 || current.packageIndex == 25)
			{
				candidates.Add(current.packageIndex);
				weights.Add(1f);
			}
		}
		if (candidates.Count > 0)
		{
			RandomList<int> randomList = new RandomList<int>();
			int i = 0;
			int count = candidates.Count;
			while (i < count)
			{
				randomList.Add(weights[i], candidates[i]);
				i++;
			}
			return randomList.RandomValue();
		}
		return -1;
	}

	/// <summary>
	/// index is a list position, so it matches packageIndex only while the add order above is kept.
	/// A value outside 0 to 26 throws.
	/// </summary>
	public static bool GetPackageMultipay(int index)
	{
		return alllist[index].multiBuy;
	}

	public static string GetPackageReward(int index)
	{
		return alllist[index].rewardString;
	}

	public static float GetPackagePrice(int index)
	{
		return alllist[index].price;
	}

	/// <summary>
	/// Changes the shared catalog objects in place, so the changes last until the process ends.
	/// Running it again leaves the same state.
	/// </summary>
	public static void ChangePackages()
	{
		List<int> hiddenIndexes = new List<int>(new int[]
		{
			1
		});
		foreach (PackageData package in alllist)
		{
			// Package 1 is the only index in the list, so only it is force-hidden.
			if (hiddenIndexes.Contains(package.packageIndex))
			{
				package.isForceHide = true;
			}
			// Packages 8 and 14 are the two that list package 1 as dependedPackageIndex. Their
			// dependency is cleared in the same pass that hides package 1.
			if (package.packageIndex == 8 || package.packageIndex == 14)
			{
				package.dependOnPackage = false;
			}
		}
	}

	/// <summary>
	/// Returns a new list on each call, so callers can change it freely. Its elements are the
	/// shared catalog objects, so changes to a package's fields reach alllist.
	/// </summary>
	public static List<PackageData> GetAvailablePackages()
	{
		if (alllist.Count <= 0)
		{
			LoadDatas();
		}
		// Checked on every call, so ChangePackages runs again each time the flag is set, before
		// any availability check.
		if (PackageData.isChangePackages)
		{
			ChangePackages();
		}
		List<PackageData> available = new List<PackageData>();
		foreach (PackageData package in alllist)
		{
			if (package.CheckAvailable())
			{
				available.Add(package);
			}
		}
		return available;
	}
}
