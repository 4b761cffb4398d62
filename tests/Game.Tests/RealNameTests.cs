/*
 * Exercises the real-name controller. It covers config switches from a local server, play time
 * counted in game minutes, guest prompts, the ID dialog, night and daily limits for minors, and
 * age-based pay caps. Game sets a fixed clock and login state and builds the menu with the server
 * URL pointing at an unused port, so no config arrives unless a test starts GameServer. Tests seed
 * PlayerPrefs before building and read it after ticking minutes, because play time, the last game
 * date and pay totals are kept there.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class RealNameTests
{
    static RealNameController RN => RealNameController.INSTANCE;
    static MessageBox Box => MessageBox.INSTANCE;

    static string FreeUrl()
    {
        // Binding to port 0 makes the OS pick a free port. Stopping the listener right away leaves
        // a URL where nothing answers.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return "http://127.0.0.1:" + port + "/";
    }

    static void ResetStatics()
    {
        WebURLUtil.MAIN_SERVER = FreeUrl(); // nothing listens there unless a test starts the server
    }

    // The game at a set clock with no server reachable (the switches keep their defaults).
    static Menu Game(DateTime now, int bornYear)
    {
        ResetStatics();
        // A born year of 0 means a guest, and any positive year signs the player in.
        Profile.isUserLogin = bornYear > 0;
        Profile.bornYear = bornYear;
        TimeData.SetTime(now);
        Menu menu = MenuScene.Build();
        Host.Frame(0);
        return menu;
    }

    static void Minutes(int n)
    {
        for (int i = 0; i < n; i++) Host.Frame(0.61f); // one tick of the game minute (TimeSpeed 100)
    }

    static DateTime Day = new DateTime(2024, 3, 1, 12, 0, 0);

    [Fact]
    public void ConfigAndClock_ComeFromServerStandIn()
    {
        TestSetup.Fresh();
        ResetStatics();
        // Read in assertion order, the switch characters set LimitPay, LimitTime, LimitPayCheck
        // and LimitRealName. "1010" turns on the first and third.
        GameServer.switches = "1010";
        GameServer.Start(WebURLUtil.MAIN_SERVER);
        try
        {
            MenuScene.Build();
            Host.Frame(0); Host.Frame(0); Host.Frame(0);
            Assert.True(RealNameController.LimitPay);
            Assert.False(RealNameController.LimitTime);
            Assert.True(RealNameController.LimitPayCheck);
            Assert.False(RealNameController.LimitRealName);
            Assert.True(TimeData.isTimeSet);
            Host.Run(20, 1);
            // After 20 s of simulated frames, the game clock is expected to run 15 to 21 s ahead
            // of DateTime.Now.
            Assert.InRange((TimeData.ApplicationNowTime - DateTime.Now).TotalSeconds, 15, 21);
        }
        finally
        {
            GameServer.Stop();
            GameServer.switches = "1111";
        }
    }

    [Fact]
    public void Config_FailedRequestKeepsDefaults_LogicWaitsForCanUpdate()
    {
        TestSetup.Fresh();
        Game(Day, 1990);
        // No config arrives from the unused port, so all four limits keep their default of true.
        Assert.True(RealNameController.LimitPay && RealNameController.LimitTime && RealNameController.LimitPayCheck && RealNameController.LimitRealName);
        // No minutes are counted while canUpdateLogic is false. The same three minutes do count
        // once it is true again.
        RealNameController.canUpdateLogic = false;
        Minutes(3);
        Assert.Equal(0, PlayerPrefs.GetInt("RN_GameTotalTime", 0));
        RealNameController.canUpdateLogic = true;
        Minutes(3);
        Assert.Equal(3, PlayerPrefs.GetInt("RN_GameTotalTime", 0));
    }

    [Fact]
    public void Config_OfflineAsksNothingAndKeepsDefaults()
    {
        TestSetup.Fresh();
        ResetStatics();
        GameServer.switches = "0000";
        GameServer.Start(WebURLUtil.MAIN_SERVER);
        try
        {
            // The server is running, but with no reachability reported nothing is requested and
            // the defaults hold. Play time is still counted.
            Application.internetReachability = NetworkReachability.NotReachable;
            MenuScene.Build();
            Minutes(6);
            Assert.True(RealNameController.LimitPay && RealNameController.LimitTime && RealNameController.LimitRealName);
            Assert.Equal(6, PlayerPrefs.GetInt("RN_GameTotalTime", 0));
        }
        finally
        {
            GameServer.Stop();
            GameServer.switches = "1111";
        }
    }

    [Fact]
    public void PlayTime_CountsGameMinutes_NewDayResetsToday()
    {
        TestSetup.Fresh();
        Game(Day, 1990);
        Minutes(5);
        Assert.Equal(5, PlayerPrefs.GetInt("RN_GameTotalTime", 0));
        Assert.Equal(5, PlayerPrefs.GetInt("RN_oneDayPlayTime", 0));
        // The assertions fit one game minute per 60 / TimeSpeed seconds. At 10 a minute takes 6 s,
        // so 5 s adds nothing and 6.5 s in total adds one.
        RN.TimeSpeed = 10;
        Host.Frame(5);
        Assert.Equal(5, RN.gameTotalTime);
        Host.Frame(1.5f);
        Assert.Equal(6, RN.gameTotalTime);
        // On the next day the total keeps growing to 7, while today's count restarts at 1.
        TimeData.SetTime(Day.AddDays(1));
        Host.Frame(7);
        Assert.Equal(7, PlayerPrefs.GetInt("RN_GameTotalTime", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("RN_oneDayPlayTime", 0));
    }

    [Fact]
    public void Guest_PromptAt60_RealNameDialogSignsIn()
    {
        TestSetup.Fresh();
        // Starting from 58, the first minute reaches 59 with no prompt. The second reaches 60 and
        // shows the guest message.
        PlayerPrefs.SetInt("RN_GameTotalTime", 58);
        Menu menu = Game(Day, 0);
        Minutes(1);
        Assert.False(Box.rootObj.activeSelf);
        Minutes(1);
        Assert.Equal(RealNameController.TouristTime, Box.text1Label.text);
        Box.ConfirmClick();
        MenuRealName dialog = menu.mRealName;
        Assert.True(dialog.gameObject.activeSelf);
        dialog.CloseClick();
        Host.Run(1);
        Assert.True(dialog.gameObject.activeSelf);
        // A 17-digit ID is rejected and the player stays signed out. A name with the full 18-digit
        // ID then signs in and sets the born year asserted below.
        dialog.idLabel.text = "11010520101307123";
        dialog.ConfirmClick();
        Assert.Equal(MenuRealName.IdError, dialog.tipLabel.text);
        Assert.False(Profile.isUserLogin);
        dialog.nameLabel.text = "张三";
        dialog.idLabel.text = "110105201003071239";
        dialog.ConfirmClick();
        Host.Run(1);
        Assert.False(dialog.gameObject.activeSelf);
        Assert.True(Profile.isUserLogin);
        Assert.Equal(2010, Profile.bornYear);
    }

    [Fact]
    public void RealNameDialog_NeedsNameRealPastBirthDateAndCheckDigit()
    {
        TestSetup.Fresh();
        Menu menu = Game(Day, 0);
        MenuRealName dialog = menu.mRealName;
        dialog.Show();
        // Each entry breaks one rule: an empty name, an all-zero ID, the valid ID with its last
        // digit changed, and the valid ID with altered date digits.
        foreach (string[] entry in new[] { new[] { "", "110105201003071239" }, new[] { "张三", "000000000000000000" },
            new[] { "张三", "110105201003071238" }, new[] { "张三", "110105202503071236" } })
        {
            dialog.nameLabel.text = entry[0];
            dialog.idLabel.text = entry[1];
            dialog.ConfirmClick();
            Assert.Equal(MenuRealName.IdError, dialog.tipLabel.text);
            Assert.False(Profile.isUserLogin);
        }
        Assert.Equal(0, Profile.bornYear);
    }

    [Fact]
    public void RealNameDialogClosed_PopupUnderItAnswersAgain()
    {
        TestSetup.Fresh();
        Menu menu = Game(Day, 0);
        SaleControl.current = new SaleData { saleType = SaleType.Gem, saleIndex = 1, duration = 7200 };
        SaleControl.packageStartTime = Day;
        menu.mMission.leftbar.SaleClick();
        Host.Run(0.5f);
        menu.mGemSales.BuyClick();
        Host.Run(0.5f);
        // After the dialog opened by the guest's purchase is closed, escape must reach the gem
        // sale underneath.
        menu.mRealName.CloseClick();
        Host.Run(0.5f);
        Assert.False(menu.mRealName.gameObject.activeSelf);
        Host.Press(KeyCode.Escape);
        Host.Run(0.5f);
        Assert.False(menu.mGemSales.gameObject.activeSelf);
    }

    [Fact]
    public void Guest_CustomRealNameGoesToSdkStandIn()
    {
        TestSetup.Fresh();
        // 70 minutes is already past 60, so the prompt comes on the next minute. With
        // hasCustomRealName set, confirming skips the in-game dialog and the log ends with "fail".
        PlayerPrefs.SetInt("RN_GameTotalTime", 70);
        Menu menu = Game(Day, 0);
        Constants.hasCustomRealName = true;
        Minutes(1);
        Box.ConfirmClick();
        Assert.False(menu.mRealName.gameObject.activeSelf);
        Assert.Equal("fail", Debug.lines[Debug.lines.Count - 1]);
    }

    [Fact]
    public void Guest_Buy_ClosePaysOnlyWithoutPayCheck()
    {
        TestSetup.Fresh();
        Menu menu = Game(Day, 0);
        int paid = 0;
        RN.Buy("gold", 6, s => paid++);
        Assert.True(menu.mRealName.gameObject.activeSelf);
        menu.mRealName.CloseClick();
        Host.Run(1);
        Assert.False(menu.mRealName.gameObject.activeSelf);
        Assert.Equal(0, paid);
        // With LimitPayCheck off, closing the dialog completes the purchase once and clears the
        // close hook.
        RealNameController.LimitPayCheck = false;
        RN.Buy("gold", 6, s => paid++);
        menu.mRealName.CloseClick();
        Assert.Equal(1, paid);
        Assert.Null(MenuRealName.onClickClose);
    }

    [Fact]
    public void Minor_NightShowsChildNight_ConfirmExits()
    {
        TestSetup.Fresh();
        // A late-evening clock with a minor's born year brings the night message. Only confirming
        // closes it, and confirming quits the application.
        Game(new DateTime(2024, 3, 1, 23, 0, 0), 2014);
        Minutes(1);
        Assert.Equal(RealNameController.ChildNight, Box.text1Label.text);
        Box.CloseClick();
        Assert.True(Box.rootObj.activeSelf);
        Box.ConfirmClick();
        Assert.True(Application.isQuitRequested);
    }

    [Fact]
    public void Minor_At90Minutes_NoTimeLeftAndExit()
    {
        TestSetup.Fresh();
        // A last game date earlier the same day keeps today's saved 89 minutes from resetting. One
        // more minute reaches 90, which leaves 0.
        PlayerPrefs.SetString("RN_lastGameDate", Day.AddHours(-3).ToString());
        PlayerPrefs.SetInt("RN_oneDayPlayTime", 89);
        Game(Day, 2014);
        Minutes(1);
        Assert.Equal(RealNameController.ChildTimeLess, Box.text1Label.text);
        Assert.Equal("当日剩余时间:[ff0000]0分钟[-]", Box.text2Label.text);
        Box.ConfirmClick();
        Assert.True(Application.isQuitRequested);
    }

    [Fact]
    public void Minor_LimitBoxStaysUntilConfirmed_OtherBoxesWaitBehindIt()
    {
        TestSetup.Fresh();
        PlayerPrefs.SetString("RN_lastGameDate", Day.AddHours(-3).ToString());
        PlayerPrefs.SetInt("RN_oneDayPlayTime", 89);
        Menu menu = Game(Day, 2011);
        Minutes(1);
        // While the limit box is up, the reward message, the low-gem message and the purchase
        // leave its text unchanged. The reward's gold is still granted.
        Box.ShowWithMsg(100, 0, 0, 0, "gold,60");
        Box.Show(170, 1, 300, 0);
        RN.Buy("gold", 60, s => { });
        Assert.Equal(60, Profile.Gold);
        Assert.Equal(RealNameController.ChildTimeLess, Box.text1Label.text);
        Assert.Equal("当日剩余时间:[ff0000]0分钟[-]", Box.text2Label.text);
        Assert.False(Box.closeButton.activeSelf);
        Box.ConfirmClick();
        Assert.True(Application.isQuitRequested);
    }

    [Fact]
    public void Minor_RemainLineWritesOnlyItsOwnBox()
    {
        TestSetup.Fresh();
        PlayerPrefs.SetString("RN_lastGameDate", Day.AddHours(-3).ToString());
        Game(Day, 2014);
        // The remaining-time line goes only into the limit box. Boxes shown later keep their own
        // second line as minutes pass, and a box without one keeps it empty.
        Minutes(1);
        Assert.StartsWith("剩余游戏时间", Box.text2Label.text);
        Box.CloseClick();
        Box.ShowWithMsg(100, 0, 0, 0, "gold,60");
        Minutes(1);
        Assert.Equal("宝石 x60", Box.text2Label.text);
        Box.CloseClick();
        Box.Show(170, 1, 300, 0);
        Minutes(1);
        Assert.Equal("宝石不足！", Box.text1Label.text);
        Assert.Equal(string.Empty, Box.text2Label.text);
    }

    [Fact]
    public void Minor_RemainBoxLive_TenMinuteWarningOnce()
    {
        TestSetup.Fresh();
        PlayerPrefs.SetString("RN_lastGameDate", Day.AddHours(-3).ToString());
        PlayerPrefs.SetInt("RN_oneDayPlayTime", 65);
        Game(Day, 2014);
        Minutes(1);
        Assert.Equal(RealNameController.ChildTimeLess, Box.text1Label.text);
        // 65 plus one minute leaves 90 - 66 = 24 minutes, then 23. Thirteen minutes later 80 are
        // played, which leaves 10 and brings the ten-minute warning. That warning does not come
        // back three minutes later.
        Assert.Equal("剩余游戏时间:[ffff00]0小时24分钟[-]", Box.text2Label.text);
        Minutes(1);
        Assert.Equal("剩余游戏时间:[ffff00]0小时23分钟[-]", Box.text2Label.text);
        Box.CloseClick();
        Minutes(13);
        Assert.Equal(RealNameController.ChildTimeTen, Box.text1Label.text);
        Assert.Equal("剩余游戏时间:[ffff00]0小时10分钟[-]", Box.text2Label.text);
        Box.CloseClick();
        Minutes(3);
        Assert.False(Box.rootObj.activeSelf);
    }

    static bool TryBuy(int bornYear, float price, string text1, string text2)
    {
        Profile.bornYear = bornYear;
        bool paid = false;
        // Hiding the box first lets its state afterwards tell refusal from payment. A paid
        // purchase leaves no box, and a refusal leaves a box with the given texts.
        Box.rootObj.SetActive(false);
        RN.Buy("gold", price, s => paid = true);
        Assert.Equal(!paid, Box.rootObj.activeSelf);
        if (!paid)
        {
            Assert.Equal(text1, Box.text1Label.text);
            Assert.Equal(text2, Box.text2Label.text);
        }
        return paid;
    }

    [Fact]
    public void Buy_LimitsByAgeWithMonthRemainder()
    {
        TestSetup.Fresh();
        Game(Day, 1990);
        // The born years fall in the age bands named by the constants: under eight, under sixteen,
        // sixteen or older, and adult.
        Assert.False(TryBuy(2020, 6, RealNameController.NoPayUnderEight, string.Empty));
        // Under sixteen the monthly cap is 200. After an AddPay of 180, 20 is left, so 30 is
        // refused and 20 passes.
        Assert.False(TryBuy(2012, 60, RealNameController.PayOnceLessThan50Under16, "当月剩余可付费金额:200.0元"));
        RN.AddPay("gold", 180);
        Assert.False(TryBuy(2012, 30, RealNameController.PayTotalLessThan200Under16, "当月剩余可付费金额:20.0元"));
        Assert.True(TryBuy(2012, 20, null, null));
        // 220 left equals 400 - 180, so the allowed 20 was not added to the month total. After an
        // AddPay of 200 the total is 380 and 20 remains.
        Assert.False(TryBuy(2008, 120, RealNameController.PayOnceLessThan100Above16, "当月剩余可付费金额:220.0元"));
        RN.AddPay("gold", 200);
        Assert.False(TryBuy(2008, 30, RealNameController.PayTotalLessThan400Above16, "当月剩余可付费金额:20.0元"));
        Assert.True(TryBuy(1990, 500, null, null));
    }

    [Fact]
    public void Pay_Rolling30Days_KeptAcrossRestart()
    {
        TestSetup.Fresh();
        Game(Day, 1990);
        RN.AddPay("gold", 30);
        RN.AddPay("gold", 18.5f);
        Host.Reset();
        MenuScene.Build();
        // The sum 30 + 18.5 = 48.5 is reloaded after the reset. It still counts 29 days later and
        // drops out at 30 days.
        Assert.Equal(48.5f, RN.GetMonthTotalPay());
        TimeData.SetTime(Day.AddDays(29));
        Assert.Equal(48.5f, RN.GetMonthTotalPay());
        TimeData.SetTime(Day.AddDays(30));
        Assert.Equal(0f, RN.GetMonthTotalPay());
    }
}
