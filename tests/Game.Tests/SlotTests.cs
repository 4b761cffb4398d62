/*
 * Drives the slot-machine menu through its buttons and fields, then checks gold, saved values,
 * labels, audio sources and panel state after simulated time passes. Each test starts with
 * TestSetup.Fresh and opens the slot through Open. Spin clicks the button, fixes the reels'
 * results and runs the clock until the rewards are applied. PaidSpinsDone writes saved values
 * before Open, so the spin that follows is a paid one with a known count of earlier paid spins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SlotTests
{
	/// <summary>
	/// Runs half a second after Show, longer than the fade-in the first test measures, so the panel
	/// is fully shown before the test acts.
	/// </summary>
	static MenuSlot Open()
	{
		Menu menu = TestSetup.AdultMenu();
		menu.mSlot.Show();
		Host.Run(0.5f);
		return menu.mSlot;
	}

	static bool Playing(string clip)
	{
		// True only if an AudioSource with that object name under the AudioManager is playing; a
		// stopped source with the name counts as false.
		return AudioManager.INSTANCE.GetComponentsInChildren<AudioSource>().Any(s => s.name == clip && s.isPlaying);
	}

	static SlotDataItem Item(string name, int count)
	{
		return new SlotDataItem { name = name, count = count };
	}

	// Presses the spin button, fixes what the reels land on and lets them stop and the reward box show.
	static void Spin(MenuSlot slot, params SlotDataItem[] items)
	{
		slot.spinBtn.gameObject.SendMessage("OnClick");
		// Set after the click, while the reels still roll; with no items, as in the gem-shortage
		// test, no reel is fixed.
		for (int i = 0; i < items.Length; i++) slot.spinners[i].preSelectedItem = items[i];
		// 3.5 seconds is enough for the last reel to stop, as the reel-order test shows with 1 +
		// 0.5 + 2 seconds.
		Host.Run(3.5f);
	}

	static void PaidSpinsDone(int count)
	{
		// Marks the free spin as used; gemSpinTimes counts earlier paid spins, so 29 makes the
		// next spin the thirtieth.
		PlayerPrefs.SetInt("isFirstSpin", 1);
		PlayerPrefs.SetInt("gemSpinTimes", count);
	}

	[Fact]
	public void ShowFadesInWithSlotMusicAndHideBringsMenuMusicBack()
	{
		TestSetup.Fresh();
		Menu menu = MenuScene.Build();
		Host.Frame();
		MenuSlot slot = menu.mSlot;
		slot.Show();
		// Alpha is 0 right after Show, partway after one frame and 1 within 0.3 s more.
		Assert.Equal(0f, slot.panel.alpha);
		Host.Frame();
		Assert.InRange(slot.panel.alpha, 0.1f, 0.9f);
		Host.Run(0.3f);
		Assert.Equal(1f, slot.panel.alpha);
		Assert.True(Playing("UI/slots_music"));
		Assert.False(Playing("Bg/menu"));

		slot.CloseClick();
		Host.Run(0.5f);
		Assert.False(slot.gameObject.activeSelf);
		Assert.True(Playing("Bg/menu"));
		Assert.False(Playing("UI/slots_music"));
	}

	[Fact]
	public void FirstSpinIsFreeAndRemembered()
	{
		TestSetup.Fresh();
		MenuSlot slot = Open();
		Spin(slot, Item("gold", 5), Item("cash", 500), Item("cash", 1000));
		// Only the gold reel adds gold; the cash reels, 500 + 1000, add up in item_cash, and a
		// free spin leaves gemSpinTimes at 0.
		Assert.Equal(5, Profile.Gold);
		Assert.Equal(1500, PlayerPrefs.GetInt("item_cash", 0));
		Assert.True(MessageBox.INSTANCE.rootObj.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("gemSpinTimes", 0));

		// Reset without Fresh keeps the saved values, so reopening must see the free spin as
		// spent.
		Host.Reset();
		Open();
		Assert.False(MenuSlot.isFirstSpin);
	}

	[Fact]
	public void PaidSpinTakesSixtyGems()
	{
		TestSetup.Fresh();
		PaidSpinsDone(0);
		Profile.Gold = 100;
		MenuSlot slot = Open();
		// The charge happens on the click itself, before any reel stops: 100 - 60 = 40.
		slot.spinBtn.gameObject.SendMessage("OnClick");
		Assert.Equal(40, Profile.Gold);
		Assert.Equal("40", Menu.INSTANCE.mTopbar.moneyLabel.text);
		Assert.Equal("-60", Menu.INSTANCE.goldEffect.jewelLabel.text);
		Assert.Equal(1, PlayerPrefs.GetInt("gemSpinTimes", 0));
	}

	[Fact]
	public void FewerThanSixtyGemsShowsMessage170()
	{
		TestSetup.Fresh();
		PaidSpinsDone(0);
		Profile.Gold = 59;
		MenuSlot slot = Open();
		// 59 gems is one short, so nothing is charged and the daily count stays at its full value.
		Spin(slot);
		Assert.Equal(59, Profile.Gold);
		Assert.Equal("宝石不足！", MessageBox.INSTANCE.text1Label.text);
		Assert.Equal(Profile.DailyCasinoNum, Profile.dailyCasinoCount);
	}

	[Fact]
	public void ReelsStopInTurnThirdLastAndCloseWaitsForThem()
	{
		TestSetup.Fresh();
		MenuSlot slot = Open();
		List<int> stopped = new List<int>();
		for (int i = 0; i < 3; i++)
		{
			int reel = i;
			slot.spinners[i].spinEndDelegate += () => stopped.Add(reel);
		}
		slot.spinBtn.gameObject.SendMessage("OnClick");
		Host.Run(1f);
		Assert.Equal(3, AudioManager.INSTANCE.GetComponentsInChildren<AudioSource>().Count(s => s.name == "UI/slot_roll" && s.isPlaying));
		// At 1.5 s the reels still roll, so this close is ignored and the panel stays active.
		slot.CloseClick();
		Host.Run(0.5f);
		Assert.True(slot.gameObject.activeSelf);
		Host.Run(2f);
		Assert.Equal(new[] { 0, 1, 2 }, stopped);
		Assert.False(Playing("UI/slot_roll"));
		slot.CloseClick();
		Host.Run(0.5f);
		Assert.False(slot.gameObject.activeSelf);
	}

	[Fact]
	public void MulItemsMultiplyTheOtherReels()
	{
		TestSetup.Fresh();
		MenuSlot slot = Open();
		// Free spin: 10 gold × 2 × 3 = 60. The next spin is paid: 60 - 60 = 0, then (10 + 5) × 2 =
		// 30, and mul is never saved as an item.
		Spin(slot, Item("mul", 2), Item("mul", 3), Item("gold", 10));
		Assert.Equal(60, Profile.Gold);
		Spin(slot, Item("gold", 10), Item("gold", 5), Item("mul", 2));
		Assert.Equal(30, Profile.Gold);
		Assert.Equal(0, PlayerPrefs.GetInt("item_mul", 0));
	}

	[Fact]
	public void ThirtiethPaidSpinGivesTheM60InsteadOfTheReels()
	{
		TestSetup.Fresh();
		PaidSpinsDone(29);
		Profile.Gold = 60;
		MenuSlot slot = Open();
		// 60 gems pay exactly for the spin, and the reels' 20 gold is not added, leaving 0.
		Spin(slot, Item("gold", 5), Item("gold", 5), Item("gold", 10));
		Assert.True(ProfileGunData.GetGunData("M60").isOwned);
		Assert.Equal(0, Profile.Gold);
	}

	[Fact]
	public void SpinsEightToFifteenNeverGiveAWeapon()
	{
		TestSetup.Fresh();
		PaidSpinsDone(10);
		Profile.Gold = 60;
		MenuSlot slot = Open();
		// Eleventh paid spin: 60 - 60 + 5 + 5 + 10 = 20 gold.
		Spin(slot, Item("gold", 5), Item("gold", 5), Item("gold", 10));
		Assert.False(ProfileGunData.GetGunData("M60").isOwned);
		Assert.Equal(20, Profile.Gold);
	}

	[Fact]
	public void FreeSpinNeverGivesAWeapon()
	{
		TestSetup.Fresh();
		MenuSlot slot = Open();
		// Forcing the weapon flags before a free spin still grants nothing.
		MenuSlot.isGetWeapon = true;
		MenuSlot.weaponName = "m60";
		Spin(slot, Item("gold", 5), Item("cash", 500), Item("cash", 500));
		Assert.False(ProfileGunData.GetGunData("M60").isOwned);
		Assert.Equal(5, Profile.Gold);
	}

	[Fact]
	public void LastDailySpinHidesTheButton()
	{
		TestSetup.Fresh();
		MenuSlot slot = Open();
		// One spin left; after it the count is 0 and the button is hidden.
		Profile.dailyCasinoCount = 1;
		Spin(slot, Item("gold", 5), Item("cash", 500), Item("cash", 500));
		Assert.Equal(0, Profile.dailyCasinoCount);
		Assert.Equal("今日剩余可抽奖次数:0次", slot.remainCountLabel.text);
		Assert.False(slot.spinBtn.gameObject.activeSelf);
	}
}
