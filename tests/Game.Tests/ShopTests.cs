/*
 * Exercises sale popups, the package catalogue, money records and daily spins against an adult
 * player's menu. Sales are set up through SaleControl.current and packageStartTime and opened from
 * the offers bar, and AppStore.willPay decides whether a purchase goes through. Purchases, records
 * and sale state are saved, so tests reload them with Profile.Load or clear the MoneyRecords
 * singleton to act as a restart.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	static int[] Available()
	{
		return PackageDatas.GetAvailablePackages().Select(p => p.packageIndex).ToArray();
	}

	static void Restart()
	{
		// Nulling the private singleton makes the next MoneyRecords.INSTANCE reload from saved
		// data, as on a new start.
		typeof(MoneyRecords).GetField("_INSTANCE", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
	}

	[Fact]
	public void GemSaleFromOffersBarCountsDownAndBuysTwice()
	{
		TestSetup.Fresh();
		Menu menu = TestSetup.AdultMenu();
		SaleControl.current = new SaleData { saleType = SaleType.Gem, saleIndex = 1, duration = 3 * 3600 };
		// A three-hour sale that started an hour ago has 02:00:00 left, shown in red. One second
		// later it shows 01:59:59.
		SaleControl.packageStartTime = NoticeDatas.ApplicationNowTime.AddHours(-1);
		menu.mMission.leftbar.Refresh();
		menu.mMission.leftbar.SaleClick();
		MenuGemSales gem = menu.mGemSales;
		Assert.Equal("60元", gem.originPrice.text);
		Assert.Equal("30元", gem.nowPrice.text);
		Assert.Equal("330g\n\n+330g", gem.rewardLabel.text);
		Assert.Equal("02:00:00", gem.timeLabel.text);
		Assert.Equal(Color.red, gem.timeLabel.color);
		Host.Run(1f);
		Assert.Equal("01:59:59", gem.timeLabel.text);
		// AppStore.willPay is false at first, so this purchase grants nothing and the sale stays.
		// The paid purchase grants 330 twice and records 30.
		gem.BuyClick();
		Assert.Equal(0, Profile.Gold);
		Assert.NotNull(SaleControl.current);
		AppStore.willPay = true;
		gem.BuyClick();
		Assert.Equal(660, Profile.Gold);
		Assert.Equal(30f, MoneyRecords.INSTANCE.GetRMBAmount("0", "9999999999999"));
		Assert.Null(SaleControl.current);
		Host.Run(1.5f);
		Assert.False(gem.gameObject.activeSelf);
		// Profile.Load replaces the placeholder with the saved state, which holds no sale after
		// the payment.
		SaleControl.current = new SaleData();
		Profile.Load();
		Assert.Null(SaleControl.current);
	}

	[Fact]
	public void GemSaleClosesWhenItEnds()
	{
		TestSetup.Fresh();
		Menu menu = TestSetup.AdultMenu();
		SaleControl.current = new SaleData { saleType = SaleType.Gem, duration = 3600 };
		// With one second left, two seconds of running show 00:00:00 rather than a negative time
		// and close the sale.
		SaleControl.packageStartTime = NoticeDatas.ApplicationNowTime.AddSeconds(-3599);
		menu.mGemSales.Show(0);
		Host.Run(2f);
		Assert.Equal("00:00:00", menu.mGemSales.timeLabel.text);
		Assert.False(menu.mGemSales.gameObject.activeSelf);
	}

	[Fact]
	public void PackageSaleFromOffersBarGrantsRewards()
	{
		TestSetup.Fresh();
		Menu menu = TestSetup.AdultMenu();
		SaleControl.current = new SaleData { saleType = SaleType.Package, saleIndex = 2, duration = 5 * 3600 };
		SaleControl.packageStartTime = NoticeDatas.ApplicationNowTime;
		menu.mMission.leftbar.Refresh();
		Assert.True(menu.mMission.leftbar.saleButton.activeSelf);
		menu.mMission.leftbar.SaleClick();
		MenuPackageSales pack = menu.mPackageSales;
		Assert.Equal("AUG礼包", pack.titleLabel.text);
		Assert.Equal("g+100\n\nc+80000", pack.rewardLabel.text);
		Assert.Equal("AUG 最大火力 [55cc55]1252", pack.maxPower.text);
		Assert.Equal("discount_5", pack.discount.spriteName);
		Assert.Equal("05:00:00", pack.timeLabel.text);
		Assert.Equal(Color.white, pack.timeLabel.color);
		// After a paid purchase the full-screen loading cover must be hidden again. Show(9) reuses
		// the popup for another package.
		AppStore.willPay = true;
		pack.BuyClick();
		Assert.True(ProfileGunData.GetGunData("AUG").isOwned);
		Assert.Equal(100, Profile.Gold);
		Assert.False(FullScreenLoading.INSTANCE.rootObj.activeSelf);
		Host.Run(1.5f);
		Assert.False(pack.gameObject.activeSelf);
		pack.Show(9);
		Assert.Equal("M249礼包", pack.titleLabel.text);
	}

	[Fact]
	public void PaidPackageSaleIsSavedClearedAndLeavesTheOffersBar()
	{
		TestSetup.Fresh();
		Menu menu = TestSetup.AdultMenu();
		SaleControl.current = new SaleData { saleType = SaleType.Package, saleIndex = 2, duration = 5 * 3600 };
		SaleControl.packageStartTime = NoticeDatas.ApplicationNowTime;
		// Saving the sale first lets the later Profile.Load show that the payment also cleared the
		// saved copy.
		Profile.SetSaleData();
		menu.mMission.leftbar.SaleClick();
		AppStore.willPay = true;
		menu.mPackageSales.BuyClick();
		Assert.False(menu.mMission.leftbar.saleButton.activeSelf);
		Profile.Load();
		Assert.Null(SaleControl.current);
	}

	[Fact]
	public void OffersBarHidesTheButtonOfAnEndedSale()
	{
		TestSetup.Fresh();
		Menu menu = TestSetup.AdultMenu();
		SaleControl.current = new SaleData { saleType = SaleType.Gem, duration = 3600 };
		SaleControl.packageStartTime = NoticeDatas.ApplicationNowTime.AddSeconds(-3599);
		// At 3599 s of a 3600 s sale the button shows, and at exactly 3600 s it hides. The sale
		// therefore ends when the elapsed time reaches the duration.
		menu.mMission.leftbar.Refresh();
		Assert.True(menu.mMission.leftbar.saleButton.activeSelf);
		SaleControl.packageStartTime = NoticeDatas.ApplicationNowTime.AddSeconds(-3600);
		menu.mMission.leftbar.Refresh();
		Assert.False(menu.mMission.leftbar.saleButton.activeSelf);
	}

	[Fact]
	public void FestivalPackClosesOnceWhenItsTimeRunsOut()
	{
		TestSetup.Fresh();
		Menu menu = TestSetup.AdultMenu();
		PackageData fest = PackageDatas.alllist[9];
		// Started 10 s ago with 12 s to run, the pack has 2 s left. Four seconds later it has
		// closed and the hook has run once.
		fest.startDateValue = NoticeDatas.ApplicationNowTime.AddSeconds(-10);
		fest.duration = 12;
		int hidden = 0;
		NormalPackSales.autoHideAct = () => hidden++;
		menu.mNormalPack.currentData = fest;
		menu.mNormalPack.Show();
		Assert.Equal("00:00:02", menu.mNormalPack.timeLabel.text);
		Host.Run(4f);
		Assert.False(menu.mNormalPack.gameObject.activeSelf);
		Assert.Equal(1, hidden);
	}

	[Fact]
	public void MultiBuyPackStaysOpenAndPutsWordBack()
	{
		TestSetup.Fresh();
		Menu menu = TestSetup.AdultMenu();
		NormalPackSales normal = menu.mNormalPack;
		// wordPosition is applied on Show, and the word's earlier position is restored on close. A
		// multi-buy pack stays open after paying and leaves item_boxgold at 3.
		normal.word.transform.localPosition = new Vector3(1, 1, 0);
		normal.wordPosition = new Vector3(5, 6, 0);
		normal.currentData = PackageDatas.alllist[7];
		normal.Show();
		Assert.Equal(new Vector3(5, 6, 0), normal.word.transform.localPosition);
		AppStore.willPay = true;
		normal.BuyClick();
		Host.Run(1f);
		Assert.True(normal.gameObject.activeSelf);
		Assert.Equal(3, PlayerPrefs.GetInt("item_boxgold", 0));
		normal.CloseClick();
		Host.Run(1f);
		Assert.False(normal.gameObject.activeSelf);
		Assert.Equal(new Vector3(1, 1, 0), normal.word.transform.localPosition);
	}

	[Fact]
	public void FeaturedPackOpensFromOffersBarAndUnpaidBuyUncovers()
	{
		TestSetup.Fresh();
		Menu menu = TestSetup.AdultMenu();
		// Owning these guns steers the top pack picked from the offers bar to the one titled
		// below.
		foreach (string gun in new[] { "Dragon", "Cakra", "Elune" })
			ProfileGunData.GetGunData(gun).isOwned = true;
		WeaponMasterSales master = menu.mWeaponMaster;
		master.word.transform.localPosition = new Vector3(1, 1, 0);
		master.wordPosition = new Vector3(7, 7, 0);
		int ended = 0;
		WeaponMasterSales.hideEndAction = () => ended++;
		menu.mMission.leftbar.Refresh();
		menu.mMission.leftbar.TopPackClick();
		Assert.Equal("死神礼包", master.title.text);
		Assert.Same(master.iconAtlas[0], master.iconSprite.atlas);
		Assert.True(master.price.gameObject.activeSelf);
		Assert.False(master.originPrice.gameObject.activeSelf);
		Assert.Equal(new Vector3(7, 7, 0), master.word.transform.localPosition);
		// willPay is false here, so the purchase fails, hides the loading cover, closes the pack
		// and grants nothing.
		master.BuyClick();
		Assert.False(FullScreenLoading.INSTANCE.rootObj.activeSelf);
		Host.Run(1f);
		Assert.False(master.gameObject.activeSelf);
		Assert.Equal(new Vector3(1, 1, 0), master.word.transform.localPosition);
		Assert.False(ProfileGunData.GetGunData("Death").isOwned);
		// Package 2 shows an original price. Package 1 shows a once-only badge with no discount
		// and no prices. The end hook is expected to have run once across both closes.
		master.packageIndex = 2;
		master.Show();
		Assert.True(master.originPrice.gameObject.activeSelf);
		master.CloseClick();
		Host.Run(1f);
		master.packageIndex = 1;
		master.Show();
		Assert.Equal("package_once", master.leftTopSale.spriteName);
		Assert.False(master.discount.gameObject.activeSelf);
		Assert.False(master.originPrice.gameObject.activeSelf || master.nowPrice.gameObject.activeSelf || master.arrow.gameObject.activeSelf);
		Assert.Equal(1, ended);
	}

	[Fact]
	public void PayLimitRefusesAMinorAndUncovers()
	{
		TestSetup.Fresh();
		Menu menu = TestSetup.AdultMenu();
		// With a minor's born year and willPay on, the pay limit shows a message box instead, so
		// the gun is not granted and no RMB is recorded.
		Profile.bornYear = 2010;
		AppStore.willPay = true;
		menu.mWeaponMaster.packageIndex = 4;
		menu.mWeaponMaster.Show();
		menu.mWeaponMaster.BuyClick();
		Assert.True(MessageBox.INSTANCE.rootObj.activeSelf);
		Assert.False(FullScreenLoading.INSTANCE.rootObj.activeSelf);
		Assert.False(ProfileGunData.GetGunData("AUG").isOwned);
		Assert.Equal(0f, MoneyRecords.INSTANCE.GetRMBAmount("0", "9999999999999"));
	}

	[Fact]
	public void CatalogueAppliesEachRule()
	{
		TestSetup.Fresh();
		TimeData.SetTime(new DateTime(2024, 6, 1, 12, 0, 0));
		PackageDatas.LoadDatas();
		// There are 27 packages, indexed 0 to 26 in order.
		Assert.Equal(Enumerable.Range(0, 27), PackageDatas.alllist.Select(p => p.packageIndex));
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 26 }, Available());
		// Package 15 stays while only Ghost is owned and leaves once M21 is owned as well.
		ProfileGunData.GetGunData("Ghost").isOwned = true;
		Assert.Contains(15, Available());
		ProfileGunData.GetGunData("M21").isOwned = true;
		Assert.DoesNotContain(15, Available());
		// Package 7 survives one purchase but not two. After these purchases 1, 7 and 14 are gone
		// and 8 is listed.
		PackageDatas.alllist[1].AddBuy();
		PackageDatas.alllist[7].AddBuy();
		Assert.Contains(7, Available());
		PackageDatas.alllist[7].AddBuy();
		PackageDatas.alllist[14].AddBuy();
		PackageDatas.alllist[8].AddBuy();
		int[] now = Available();
		Assert.DoesNotContain(1, now);
		Assert.DoesNotContain(7, now);
		Assert.DoesNotContain(14, now);
		Assert.Contains(8, now);
		// Package 9 opens 23 h from now and runs for 7200 s. A clock one day later falls inside
		// that window, and one an hour later falls outside it.
		PackageDatas.alllist[9].startDateValue = NoticeDatas.ApplicationNowTime.AddHours(23);
		PackageDatas.alllist[9].duration = 7200;
		// A day later 7 and 14 are offered again, and with unlockedBlockIndex at 1 package 25
		// appears.
		PlayerPrefs.SetInt("unlockedBlockIndex", 1);
		TimeData.SetTime(new DateTime(2024, 6, 2, 12, 0, 0));
		now = Available();
		Assert.Contains(7, now);
		Assert.Contains(14, now);
		Assert.Contains(9, now);
		Assert.Contains(25, now);
		TimeData.SetTime(new DateTime(2024, 6, 2, 13, 0, 0));
		Assert.DoesNotContain(9, Available());
		foreach (string gun in new[] { "Dragon", "Cakra", "Death", "Elune", "MGL-140" })
			ProfileGunData.GetGunData(gun).isOwned = true;
		// With all five guns owned no top package is left, so -1 is returned.
		Assert.Equal(-1, PackageDatas.RandomTopPackage());
	}

	[Fact]
	public void ChangePackagesHidesTheDimePackAndFreesItsDependants()
	{
		TestSetup.Fresh();
		// The flag hides package 1 and makes 8 and 14 available without buying it.
		PackageData.isChangePackages = true;
		int[] now = Available();
		Assert.DoesNotContain(1, now);
		Assert.Contains(8, now);
		Assert.Contains(14, now);
	}

	[Fact]
	public void MoneyRecordsSurviveRestartAndShowInActivityMenus()
	{
		TestSetup.Fresh();
		Menu menu = TestSetup.AdultMenu();
		DateTime t0 = NoticeDatas.ApplicationNowTime;
		ChinaAct.rechargeAct = new ChinaAct { startTime = t0, endTime = t0.AddHours(1) };
		ChinaAct.consumeAct = new ChinaAct { startTime = t0, endTime = t0.AddHours(1) };
		menu.mMenuConsume.isConsume = true;
		Profile.Gold = 100;
		// 100 - 60 leaves 40. Recharging 30 records money without changing gold and marks the
		// recharge activity as new.
		Profile.UpdateGold(-60);
		Host.Run(1f);
		MoneyRecords.Recharge(30);
		Assert.Equal(40, Profile.Gold);
		Assert.True(ChinaAct.rechargeAct.hasNew);
		Assert.Equal("30元", menu.mMenuRecharge.amountLabel.text);
		Assert.Equal("60宝石", menu.mMenuConsume.amountLabel.text);
		Restart();
		string at = MoneyRecords.INSTANCE.rmbRecord.recordList[0].Time;
		// Ranges include both ends. The recharge time matches a range that starts and ends on it,
		// and a range ending one below it finds nothing.
		Assert.Equal(30f, MoneyRecords.INSTANCE.GetRMBAmount(at, at));
		Assert.Equal(0f, MoneyRecords.INSTANCE.GetRMBAmount("0", (long.Parse(at) - 1).ToString()));
		Assert.Equal(60f, MoneyRecords.INSTANCE.GetGemAmount("0", at));
		// A corrupt saved RMB record loads as empty, while the gem record is loaded on its own and
		// keeps its 60.
		PlayerPrefs.SetString(CommonTools.EncodeString("RMBRecord"), CommonTools.EncodeString("{broken"));
		Restart();
		Assert.Equal(0f, MoneyRecords.INSTANCE.GetRMBAmount("0", "9999999999999"));
		Assert.Equal(60f, MoneyRecords.INSTANCE.GetGemAmount("0", "9999999999999"));
	}

	[Fact]
	public void DailySpinsComeBackOnANewDay()
	{
		TestSetup.Fresh();
		TimeData.SetTime(new DateTime(2024, 6, 1, 23, 0, 0));
		Profile.dailyCasinoCount = 2;
		Assert.Equal(2, Profile.dailyCasinoCount);
		// Passing midnight restores the full daily count even though only two hours have passed.
		TimeData.SetTime(new DateTime(2024, 6, 2, 1, 0, 0));
		Assert.Equal(Profile.DailyCasinoNum, Profile.dailyCasinoCount);
	}
}
