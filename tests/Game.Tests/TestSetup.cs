/*
 * Puts the process back to a new game before each test. Fresh drops hosted objects, points
 * PlayerPrefs at a new empty temp file and resets many static fields that tests or game code
 * change. AdultMenu builds the menu scene and sets a fixed time and a signed-in adult profile.
 * Tests call Fresh first. The assembly attribute turns off parallel test runs, since all tests
 * share these statics.
 */
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new game for each test: no objects, empty saved values, the game's statics as at start.</summary>
public static class TestSetup
{
	public static void Fresh()
	{
		Host.Reset();
		// Path.GetTempFileName creates a new empty file, so every saved value starts unset.
		PlayerPrefs.FilePath = Path.GetTempFileName();
		Debug.lines.Clear();
		Application.isQuitRequested = false;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// The singleton field is non-public, so it is cleared by reflection; if it is renamed,
		// GetField returns null and SetValue throws a NullReferenceException.
		typeof(MoneyRecords).GetField("_INSTANCE", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		Menu.isTouchable = true;
		MenuAbs.CurrentTag = 0;
		Constants.isTutorial = false;
		Constants.hasCustomRealName = false;
		SaleControl.current = null;
		PackageDatas.alllist.Clear();
		PackageData.isChangePackages = false;
		IabController.purchaseSuccessAct = null;
		IabController.saleAmount = 0;
		AppStore.willPay = false;
		ChinaAct.rechargeAct = ChinaAct.consumeAct = null;
		MenuRealName.isCloseEnable = true;
		MenuRealName.onClickClose = null;
		RealNameController.canUpdateLogic = false;
		RealNameController.LimitPay = RealNameController.LimitTime = RealNameController.LimitPayCheck = RealNameController.LimitRealName = true;
		TimeData.isTimeSet = false;
		GameServer.switches = "1111";
		WebURLUtil.MAIN_SERVER = "http://127.0.0.1:1/";
		NormalPackSales.autoHideAct = null;
		WeaponMasterSales.hideEndAction = null;
		// FreeSpinNeverGivesAWeapon sets this to true, so it must be cleared for the tests that
		// follow.
		MenuSlot.isGetWeapon = false;
		StgZombieBornDealer.zombies.Clear();
		StgZombieBornDealer.lastDieTime = 0;
		// Each counter gets a new SafeInt of 0, not a change to the old instance.
		StgZombieBornDealer.continuousKillCount = new SafeInt(0);
		StgZombieBornDealer.normalKillCount = new SafeInt(0);
		StgZombieBornDealer.specialKillCount = new SafeInt(0);
		StgZombieBornDealer.normalHeadshotCount = new SafeInt(0);
		StgZombieBornDealer.specialHeadshotCount = new SafeInt(0);
		StgZombieBornDealer.actScore = new SafeInt(0);
		Profile.pistolHeadshotCount = new SafeInt(0);
		Profile.headShotSniperCount = new SafeInt(0);
		ZombieTarget.targets.Clear();
		GameStgLoader.missionName = default(CMissionName);
	}

	/// <summary>The menu scene after its first frame, on a fixed day, for a signed-in adult.</summary>
	public static Menu AdultMenu()
	{
		Menu menu = MenuScene.Build();
		Host.Frame();
		// These are set after Host.Frame, so the scene's first frame runs before the time and
		// profile values are in place.
		TimeData.SetTime(new DateTime(2024, 6, 1, 12, 0, 0));
		Profile.isUserLogin = true;
		Profile.bornYear = 1990;
		return menu;
	}
}
