/*
 * Exercises menu popups, the message box, audio, the speaker info line, the upgrade circle and two
 * common tools against a built menu scene. Host.Frame, Host.Run and Host.Press advance frames,
 * simulated seconds and key input, so each fade and timer is checked at a known moment. Popups
 * record their tags on Menu. The escape key, the touch lock and the tutorial flag decide whether a
 * press closes anything.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static Menu Scene()
	{
		Menu menu = MenuScene.Build();
		Host.Frame();
		return menu;
	}

	static MenuPackageSales OpenPackageSale(Menu menu)
	{
		// A one-hour package sale that starts now gives the offers bar something to open, and
		// SaleClick shows the package popup.
		SaleControl.current = new SaleData { saleType = SaleType.Package, saleIndex = 1, duration = 3600 };
		SaleControl.packageStartTime = NoticeDatas.ApplicationNowTime;
		menu.mMission.leftbar.SaleClick();
		return menu.mPackageSales;
	}

	[Fact]
	public void PopupBecomesCurrentFadesInAndEscapeClosesIt()
	{
		TestSetup.Fresh();
		Menu menu = Scene();
		Assert.True(RealNameController.canUpdateLogic);
		MenuPackageSales pop = OpenPackageSale(menu);
		Assert.Equal("M4礼包", pop.titleLabel.text);
		Assert.Equal(MenuPackageSales.MTag, menu.currentMenuTag);
		// Opening records 0 as the previous tag and blocks touch until the 0.3 s fade-in ends.
		Assert.Equal(0, menu.preMenuTag);
		Assert.False(Menu.isTouchable);
		Host.Run(0.3f);
		Assert.True(Menu.isTouchable);
		Assert.Equal(1f, pop.panel.alpha);
		Host.Press(KeyCode.Escape);
		Host.Frame();
		// Escape clears the current tag at once. MenuAbs.CurrentTag and the active object stay
		// until the 0.3 s fade-out finishes.
		Assert.Equal(0, menu.currentMenuTag);
		Assert.Equal(MenuPackageSales.MTag, MenuAbs.CurrentTag);
		Assert.True(pop.gameObject.activeSelf);
		Host.Run(0.3f);
		Assert.Equal(0f, pop.panel.alpha);
		Assert.False(pop.gameObject.activeSelf);
	}

	[Fact]
	public void EscapeClosesMessageBoxFirstAndWaitsForTouchAndTutorial()
	{
		TestSetup.Fresh();
		Menu menu = Scene();
		OpenPackageSale(menu);
		// Escape pressed during the fade-in, while touch is blocked, leaves the popup open.
		Host.Press(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(MenuPackageSales.MTag, menu.currentMenuTag);
		Host.Run(0.3f);
		MessageBox.INSTANCE.Show(170, 1, 300, 0);
		// With a message box over the popup, escape closes only the box. The tutorial flag then
		// stops escape from closing anything.
		Host.Press(KeyCode.Escape);
		Host.Frame();
		Assert.False(MessageBox.INSTANCE.rootObj.activeSelf);
		Assert.Equal(MenuPackageSales.MTag, menu.currentMenuTag);
		Constants.isTutorial = true;
		Host.Press(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(MenuPackageSales.MTag, menu.currentMenuTag);
	}

	[Fact]
	public void MessageBoxShowsTextsGrantsRewardAndConfirms()
	{
		TestSetup.Fresh();
		Menu menu = Scene();
		MessageBox box = MessageBox.INSTANCE;
		box.Show(170, 1, 300, 0);
		Assert.True(box.rootObj.activeSelf);
		Assert.Equal("宝石不足！", box.text1Label.text);
		box.BackClick();
		Assert.False(box.rootObj.activeSelf);
		// The reward string holds type,amount pairs separated by semicolons. The gold pair is
		// granted to Profile, and the top bar's money label follows it.
		box.ShowWithMsg(100, 0, 0, 0, "gold,600;cash,100");
		Assert.Equal("宝石 x600\n金币 x100", box.text2Label.text);
		Assert.Equal(600, Profile.Gold);
		Assert.Equal("600", menu.mTopbar.moneyLabel.text);
		bool confirmed = false;
		Action<string> text1, text2;
		// SetConfirmAdv returns two text setters through its out parameters. Text set through them
		// appears when message 179 is shown, and ConfirmClick runs the callback and hides the box.
		box.SetConfirmAdv(string.Empty, string.Empty, () => confirmed = true, out text1, out text2, 0);
		text1("one");
		text2("two");
		box.Show(179, 0, 0, 0);
		Assert.Equal("one", box.text1Label.text);
		Assert.Equal("two", box.text2Label.text);
		box.ConfirmClick();
		Assert.True(confirmed);
		Assert.False(box.rootObj.activeSelf);
	}

	[Fact]
	public void ModeOneBoxClosesOnlyByConfirming()
	{
		TestSetup.Fresh();
		Scene();
		MessageBox box = MessageBox.INSTANCE;
		bool confirmed = false;
		Action<string> text1, text2;
		// With a last argument of 1, the close button is hidden, back and close are ignored, and
		// CanShowAdv stays false until the box is confirmed.
		box.SetConfirmAdv(string.Empty, string.Empty, () => confirmed = true, out text1, out text2, 1);
		box.Show(179, 0, 0, 0);
		Assert.False(box.CanShowAdv(0));
		Assert.False(box.closeButton.activeSelf);
		box.BackClick();
		box.CloseClick();
		Assert.True(box.rootObj.activeSelf);
		box.ConfirmClick();
		Assert.True(confirmed);
		Assert.True(box.CanShowAdv(0));
	}

	[Fact]
	public void SoundsPlayAndSlotSwapsTheMusic()
	{
		TestSetup.Fresh();
		Menu menu = Scene();
		// Collects the clips of looping sources that are playing, which leaves out one-shot
		// effects such as the click.
		Func<string[]> music = () => AudioManager.INSTANCE.GetComponentsInChildren<AudioSource>().Where(s => s.loop && s.isPlaying).Select(s => s.clip.name).ToArray();
		AudioSource click = AudioManager.INSTANCE.Play("UI/button2");
		Assert.True(click.isPlaying);
		Assert.Equal("UI/button2", click.clip.name);
		Assert.Equal(new[] { "Bg/menu" }, music());
		menu.mSlot.Show();
		Host.Frame();
		Assert.Equal(new[] { "UI/slots_music" }, music());
		menu.mSlot.CloseClick();
		Host.Frame();
		Assert.Equal(new[] { "Bg/menu" }, music());
	}

	static GameMenuInfoView InfoView()
	{
		TestSetup.Fresh();
		GameObject go = new GameObject("info");
		// The object stays inactive while its components are added, so Unity runs their Awake only
		// after all of them are present.
		go.SetActive(false);
		go.AddComponent<UIPanel>();
		go.AddComponent<TweenUIPanel>().from = 0;
		go.AddComponent<TweenPosition>();
		GameMenuInfoView view = go.AddComponent<GameMenuInfoView>();
		Host.Wire(go).SetActive(true);
		return view;
	}

	[Fact]
	public void InfoLineHidesAfterFiveSecondsAndShowsOnNextSentence()
	{
		GameMenuInfoView view = InfoView();
		UIPanel panel = view.GetComponent<UIPanel>();
		Assert.Equal(28f, view.ShowSentence("Tom", "Go left"));
		Assert.Equal("Tom:", view.titleLabel.text);
		Assert.Equal(new Vector3(-100, 0, 0), view.iconSprite.transform.localPosition);
		// The panel must still be fully visible at 4.5 s and fully hidden by 6.5 s. A new sentence
		// brings it back within 1.5 s.
		Host.Run(4.5f);
		Assert.Equal(1f, panel.alpha);
		Host.Run(2f);
		Assert.Equal(0f, panel.alpha);
		view.ShowSentence("Tom", "Go right");
		Host.Run(1.5f);
		Assert.Equal(1f, panel.alpha);
	}

	[Fact]
	public void InfoLineShowsEachSentenceFiveSecondsFromWhenItIsSaid()
	{
		GameMenuInfoView view = InfoView();
		view.ShowSentence("Tom", "Go left");
		// The second sentence at 3 s restarts the timer. At 7.5 s in total, 4.5 s after that
		// sentence, the panel is still shown, and two seconds later it is gone.
		Host.Run(3f);
		view.ShowSentence("Tom", "Go right");
		Host.Run(4.5f);
		Assert.Equal(1f, view.GetComponent<UIPanel>().alpha);
		Host.Run(2f);
		Assert.Equal(0f, view.GetComponent<UIPanel>().alpha);
	}

	static MenuUpgradeCircle Circle()
	{
		TestSetup.Fresh();
		GameObject go = new GameObject("circle");
		MenuUpgradeCircle circle = go.AddComponent<MenuUpgradeCircle>();
		GameObject spriteGo = new GameObject("sprite");
		spriteGo.transform.parent = go.transform;
		circle.sprite = spriteGo.AddComponent<UISprite>();
		circle.alphaTweener = spriteGo.AddComponent<TweenUIAlpha>();
		return circle;
	}

	[Fact]
	public void UpgradeCircleShownAfterAHideStaysShown()
	{
		MenuUpgradeCircle circle = Circle();
		// A Show that follows a finished Hide must reactivate the circle and bring its alpha back
		// to 0.392.
		circle.Show();
		circle.Hide();
		Host.Run(1.2f);
		circle.Show();
		Host.Run(2f);
		Assert.True(circle.gameObject.activeSelf);
		Assert.Equal(0.392f, circle.sprite.alpha, 3);
	}

	[Fact]
	public void UpgradeCircleSpinsFastOnShowAndSlowWhileFadingOut()
	{
		MenuUpgradeCircle circle = Circle();
		GameObject go = circle.gameObject;
		Func<float> turned = () => circle.sprite.transform.localEulerAngles.z;
		circle.Show();
		// Even with timeScale at 0, one frame turns the sprite 60 degrees, so the spin is not
		// stopped by timeScale.
		Time.timeScale = 0;
		Host.Frame();
		Assert.Equal(60f, turned(), 2);
		Host.Run(1.2f);
		Assert.Equal(0.392f, circle.sprite.alpha, 3);
		float z = turned();
		circle.Hide();
		Host.Frame();
		// Euler angles wrap into 0 to 360, so 360 is added before the modulo to keep the turn
		// positive. With z at 350 and a new angle of 5, (5 - 350 + 360) % 360 is 15.
		Assert.Equal(15f, (turned() - z + 360f) % 360f, 2);
		Assert.True(go.activeSelf);
		Host.Run(1.2f);
		Assert.Equal(0f, circle.sprite.alpha);
		Assert.False(go.activeSelf);
	}

	[Fact]
	public void FormatTimeAndSavedRecordsRoundTrip()
	{
		TestSetup.Fresh();
		// 3725 s is 1 h, 2 min and 5 s.
		Assert.Equal("01:02:05", CommonTools.FormatTime(3725));
		Assert.Equal("{\"记录\":1}", CommonTools.DecodeString(CommonTools.EncodeString("{\"记录\":1}")));
		var instance = typeof(MoneyRecords).GetField("_INSTANCE", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		Assert.Empty(MoneyRecords.INSTANCE.gemRecord.recordList);
		MoneyRecords.ConsumeGems(60);
		// Nulling the private singleton makes the next INSTANCE access reload from saved data, so
		// the single entry shows that ConsumeGems persisted it.
		instance.SetValue(null, null);
		Assert.Equal("60", MoneyRecords.INSTANCE.gemRecord.recordList.Single().Amount);
	}
}
