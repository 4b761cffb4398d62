/*
 * Enforces real-name and minor-protection rules for play time and purchases, and keeps minutes
 * played and monthly spending in PlayerPrefs. Awake keeps a single instance, loads saved purchase
 * records and the last play date, then requests a four-flag config from the server. Once
 * canUpdateLogic is true and the config attempt has finished, Update fires OnOneMinute at an
 * interval scaled by TimeSpeed. Each tick rolls the day over, retries the config, counts minutes
 * and shows tourist, night, daily-limit and remaining-time dialogs through MessageBox. Buy gates a
 * purchase by login state and age, using the 30-day total built from records that AddPay stores.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RealNameController : MonoBehaviour
{
    /// <summary>
    /// Message texts for the night, daily-limit, ten-minute, purchase and tourist dialogs; each is
    /// passed to a text handler returned by MessageBox.SetConfirmAdv.
    /// </summary>
    public const string ChildNight = "根据国家相关规定，每日22:00至次日8:00未成年人不可登录游戏。";
    public const string ChildTimeLess = "尊敬的玩家您好，根据国家相关规定，未成年玩家每日游戏时间不得超过[ffff00]1.5小时[-]。";
    public const string ChildTimeNo = "今日游戏时长已耗尽，明天将会恢复，请好好休息吧。";
    public const string ChildTimeTen = "您好，当前剩余游戏时间已不足10分钟。";
    public const string NoPayUnderEight = "根据国家相关规定，不可向8岁以下的未成年玩家提供付费服务。";
    public const string PayOnceLessThan50Under16 = "根据国家相关规定，8~16岁的未成年玩家单次付费不可大于50元。";
    public const string PayTotalLessThan200Under16 = "根据国家相关规定，8~16岁的未成年玩家月累积付费不可大于200元。";
    public const string PayOnceLessThan100Above16 = "根据国家相关规定，16岁以上的未成年玩家单次付费不可大于100元。";
    public const string PayTotalLessThan400Above16 = "根据国家相关规定，16岁以上的未成年玩家月累计付费不可大于400元。";
    public const string TouristTime = "尊敬的玩家您好，根据国家相关规定，未实名认证的玩家游戏时长不得超过1小时，请前往认证。";

    /// <summary>
    /// While state equals this value, Update rewrites the remaining-time line of the open dialog
    /// every frame; ChangeState(0) stops that.
    /// </summary>
    public const int STATE_SHOW_REMAIN = 1;
    public static RealNameController INSTANCE;
    /// <summary>
    /// Realtime of the last OnOneMinute tick; Awake sets it to -58 so the first check in Update
    /// passes at once.
    /// </summary>
    private float timer;
    public DateTime lastGameDate;
    private bool isAwakeCheckDate = false;
    private bool isAwakeCheckRemainTime = false;
    private bool isFirstLessThan10Min;
    private bool isNightTimeChecked;
    /// <summary>
    /// Divides the 60-second tick: at 100 a play minute is counted every 0.6 s of real time, at 1
    /// every 60 s.
    /// </summary>
    public float TimeSpeed = 100;
    private bool isLongTimeChecked;
    private bool isTouristLoginShow;
    private bool isGreateThan90Show;
    public int state;
    private Action<string> text2Handler;
    /// <summary>
    /// Day zero for payDay values; purchase days and the 30-day window are both counted in whole
    /// days from this date.
    /// </summary>
    public static DateTime pivot = new DateTime(2000, 1, 1);
    /// <summary>
    /// Update does nothing while this is false; it starts false and this class never sets it.
    /// </summary>
    public static bool canUpdateLogic = false;
    /// <summary>
    /// isConfigLoaded is set only by a successful response and stops CheckConfig retrying;
    /// hasLoadConfig is set after any outcome, including no network, and unblocks Update.
    /// </summary>
    private bool isConfigLoaded;
    private bool hasLoadConfig;
    /// <summary>
    /// Server-driven switches overwritten by LoadConfigSuccess: payment limits, time limits,
    /// whether closing the real-name menu still allows a purchase, and whether real-name prompts
    /// are shown.
    /// </summary>
    public static bool LimitPay = true;
    public static bool LimitTime = true;
    public static bool LimitPayCheck = true;
    public static bool LimitRealName = true;
    /// <summary>
    /// Counted play minutes: total play allowed before the tourist prompt, and daily play allowed
    /// for minors.
    /// </summary>
    public static int TouristTimeLoginTime = 60;
    public static int ChildPlayTime = 90;
    private int checkCounter;
    /// <summary>
    /// Cached persisted counter; -1 means not read yet, and the getter rereads PlayerPrefs whenever
    /// the cache is zero or less.
    /// </summary>
    private int _gameTotalTime = -1;

    private void Awake()
    {
        // Keeps the first instance; any later one destroys its own GameObject and skips all setup.
        if (INSTANCE == null)
        {
            INSTANCE = this;
            InitPayRecord();
            timer = -1 * 58f;
            try
            {
                // A missing or unparsable value falls back to the fixed date below; CheckNewDay
                // compares only its day of year.
                lastGameDate = DateTime.Parse(PlayerPrefs.GetString("RN_lastGameDate", string.Empty));
            }
            catch (System.Exception e)
            {
                lastGameDate = new DateTime(1990, 1, 1);
            }
            //初始化配置
            LoadConfig();
        }
        else
        {
            Destroy(gameObject);
        }
    }
    private static System.Action<string> hh;
    private static System.Action<string> hi;
    private static System.Action<string> hj;
    public int gameTotalTime
    {
        get
        {
            if (_gameTotalTime <= 0)
            {
                _gameTotalTime = PlayerPrefs.GetInt("RN_GameTotalTime", 0);
            }
            return _gameTotalTime;
        }
        set
        {
            // Only increases are accepted and saved, so the total never goes down; the += 1 in
            // OnOneMinute reads through the getter first.
            if (_gameTotalTime < value)
            {
                _gameTotalTime = value;
                PlayerPrefs.SetInt("RN_GameTotalTime", _gameTotalTime);
            }
        }
    }
    private int _oneDayPlayTime = -1;
    public int oneDayPlayTime { 
        get {
            if (_oneDayPlayTime <= 0)
            {
                _oneDayPlayTime = PlayerPrefs.GetInt("RN_oneDayPlayTime", 0);
            }
            return _oneDayPlayTime;
        } 
        set {
            // Writes any change, including the reset to 0 in OnNewDay; a later read of 0 just
            // reloads the saved 0.
            if (_oneDayPlayTime != value)
            {
                _oneDayPlayTime = value;
                PlayerPrefs.SetInt("RN_oneDayPlayTime", _oneDayPlayTime);
            }
        } 
    }
    void Start()
    {
    }

    private void ChangeState(int fstate)
    {
        state = fstate;
    }

    void Update()
    {
        if (!canUpdateLogic)
        {
            return;
        }
        if (!hasLoadConfig)
        {
            return;
        }
        // Mathf.Abs covers the negative starting timer; after a tick fires, the next one waits a
        // full 60 / TimeSpeed seconds.
        if (Mathf.Abs(Time.realtimeSinceStartup - timer) > 60 / TimeSpeed)
        {
            timer = Time.realtimeSinceStartup;
            OnOneMinute();
        }
        //每次登陆后判定一次
        if (!isAwakeCheckDate&&TimeData.isTimeSet)
        {
            isAwakeCheckDate = true;
            CheckNewDay();
        }
        switch (state)
        {
            case STATE_SHOW_REMAIN:
                if (text2Handler != null)
                {
                    // Hours are shown whenever time remains, even zero: with 75 of 90 minutes
                    // played, remainTime is 15, rh 0 and rm 15; at the limit only the minutes
                    // part, 0, appears.
                    int remainTime = Mathf.Max(ChildPlayTime - oneDayPlayTime, 0);
                    int rh = remainTime / 60;
                    int rm = remainTime % 60;
                    string msg = "剩余游戏时间:[ffff00]" + (remainTime > 0 ? rh + "小时" : string.Empty) + rm + "分钟[-]";
                    text2Handler(msg);
                }
                break;
        }
    }

    private void OnOneMinute()
    {
        // Rolling the day over first means the minute being counted lands in the new day's total.
        CheckNewDay();
        CheckConfig();
        gameTotalTime += 1;
        oneDayPlayTime += 1;
        // Counters still advance when no MessageBox exists; only the dialogs are skipped.
        if (MessageBox.INSTANCE == null)
        {
            return;
        }
        // Players who are not logged in get only the tourist prompt, once per run, after
        // TouristTimeLoginTime total minutes; its confirm button opens the sign-in dialog.
        if (!Profile.isUserLogin)
        {
            if (LimitRealName && !isTouristLoginShow && gameTotalTime >= TouristTimeLoginTime)
            {
                isTouristLoginShow = true;
                Debug.Log("Show Menu ");
                Action<string> text1h;
                Action<string> text2h;
                MessageBox.INSTANCE.SetConfirmAdv(string.Empty, string.Empty, delegate
                {
                    OpenSigninDialog();
                }, out text1h, out text2h, 1);
                text1h(TouristTime);
                MessageBox.INSTANCE.Show(179, 0, 0, 0);
            }
            return;
        }
        if (!LimitTime)
        {
            return;
        }
        DateTime nowTime = TimeData.ApplicationNowTime;
        // Age counts the current year as one: someone born 17 years before the current year is
        // treated as 18 and skips all checks below.
        int age = nowTime.Year - Profile.bornYear + 1;
        if (age < 18)
        {
            // Before 8:00 the dialog is shown once per run; from 22:00 the condition holds
            // regardless of isNightTimeChecked, so it is shown on every tick. Confirming exits the
            // game.
            if ((!isNightTimeChecked && nowTime.Hour < 8) || nowTime.Hour >= 22)
            {
                isNightTimeChecked = true;
                Action<string> text1;
                Action<string> text2;
                MessageBox.INSTANCE.SetConfirmAdv(string.Empty, string.Empty, delegate
                {
                    ExitGame();
                }, out text1, out text2, 1);
                text1(ChildNight);
                ChangeState(0);
                MessageBox.INSTANCE.Show(179, 0, 0, 0);
                return;
            }
            // Once the daily total reaches ChildPlayTime, shows the limit dialog with zero
            // remaining, once per day; confirming exits.
            if (!isGreateThan90Show && oneDayPlayTime >= ChildPlayTime)
            {
                isGreateThan90Show = true;
                Action<string> text1;
                Action<string> text2;
                MessageBox.INSTANCE.SetConfirmAdv(string.Empty, string.Empty, delegate
                {
                    ExitGame();
                }, out text1, out text2, 1);
                text1(ChildTimeLess);
                text2("当日剩余时间:[ff0000]0分钟[-]");
                ChangeState(0);
                MessageBox.INSTANCE.Show(179, 0, 0, 0);
                return;
            }
            // The first tick of each day shows the limit reminder with a live remaining-time line;
            // if the dialog cannot be shown yet, it retries on the next tick. From 80 minutes on,
            // the ten-minute warning is marked done so it is not shown as well.
            if (!isAwakeCheckRemainTime)
            {
                if (MessageBox.INSTANCE.CanShowAdv(0))
                {
                    isAwakeCheckRemainTime = true;
                    if (oneDayPlayTime >= 80 && !isFirstLessThan10Min)
                    {
                        isFirstLessThan10Min = true;
                    }
                    Action<string> text1;
                    Action<string> text2;
                    MessageBox.INSTANCE.SetConfirmAdv(string.Empty, string.Empty, null, out text1, out text2, 0);
                    text1(ChildTimeLess);
                    text2Handler = text2;
                    ChangeState(STATE_SHOW_REMAIN);
                    MessageBox.INSTANCE.Show(179, 0, 0, 0);
                }
                return;
            }
            // With ChildPlayTime 90 this fires from 80 minutes played, once per day, and again
            // hands the second text line to Update for live updates.
            if (ChildPlayTime - oneDayPlayTime <= 10 && !isFirstLessThan10Min)
            {
                if (MessageBox.INSTANCE.CanShowAdv(0))
                {
                    isFirstLessThan10Min = true;
                    Action<string> text1;
                    Action<string> text2;
                    MessageBox.INSTANCE.SetConfirmAdv(string.Empty, string.Empty, null, out text1, out text2, 0);
                    text1(ChildTimeTen);
                    text2Handler = text2;
                    ChangeState(STATE_SHOW_REMAIN);
                    MessageBox.INSTANCE.Show(179, 0, 0, 0);
                }
                return;
            }
        }
    }

    /// <summary>
    /// Either sends a RealName click request through ActivityMessage, whose three callbacks only
    /// log, or shows the in-game real-name menu with its close button disabled.
    /// </summary>
    private void OpenSigninDialog()
    {
        if (Constants.hasCustomRealName)
        {
            Debug.Log("Show Sign");
            ActivityMessage.INSTANCE.SendClickRequest("RealName", AndroidUtil.acitivity, (st) => {
                Debug.Log(st);
            }, (st) =>
            {
                Debug.Log(st);
            }, (st) =>
            {
                Debug.Log(st);
            });
        }
        else
        {
            Debug.Log("Show Sign1");
            MenuRealName.isCloseEnable = false;
            Menu.INSTANCE.mRealName.Show();
        }
    }
    public void ExitGame()
    {
        Debug.Log("ExitGame");
        Constants.ExitGame();
    }

    public void OnLoginGame()
    {
    }


    /// <summary>
    /// Compares only the day of year, and does nothing until TimeData reports a set time.
    /// </summary>
    private void CheckNewDay()
    {
        if (TimeData.isTimeSet)
        {
            if (TimeData.ApplicationNowTime.DayOfYear != lastGameDate.DayOfYear)
            {
                OnNewDay();
            }
        }
    }

    /// <summary>
    /// Persists the new date and resets the per-day flags and counter; the tourist and night flags
    /// are not reset here.
    /// </summary>
    private void OnNewDay()
    {
        lastGameDate = TimeData.ApplicationNowTime;
        PlayerPrefs.SetString("RN_lastGameDate", lastGameDate.ToString());
        isAwakeCheckRemainTime = false;
        isFirstLessThan10Min = false;
        isGreateThan90Show = false;
        oneDayPlayTime = 0;
    }


   
    /// <summary>
    /// Calls realAct only when the purchase is allowed; Buy itself records nothing, so the monthly
    /// totals change only through AddPay.
    /// </summary>
    public void Buy(string payName, float price, Action<string> realAct)
    {
        if (Profile.isUserLogin)
        {
            if (!LimitPay)
            {
                realAct(payName);
                return;
            }
            float paylimit = GetMonthTotalPay();
            DateTime nowTime = TimeData.ApplicationNowTime;
            // Bands: under 8 no payment, 8 to 15 at most 50 per purchase and 200 per 30 days, 16
            // to 17 at most 100 and 400, 18 and over unrestricted.
            int age = nowTime.Year - Profile.bornYear + 1;
            if (age < 8)
            {
                Action<string> text1;
                Action<string> text2;
                MessageBox.INSTANCE.SetConfirmAdv(string.Empty, string.Empty, null, out text1, out text2, 0);
                text1(NoPayUnderEight);
                ChangeState(0);
                MessageBox.INSTANCE.Show(179, 0, 0, 0);
                return;
            }
            else if (age < 16)
            {
                if (price > 50)
                {
                    Action<string> text1;
                    Action<string> text2;
                    MessageBox.INSTANCE.SetConfirmAdv(string.Empty, string.Empty, null, out text1, out text2, 0);
                    text1(PayOnceLessThan50Under16);
                    text2("当月剩余可付费金额:" + Mathf.Max(200 - paylimit, 0).ToString("F1") + "元");
                    ChangeState(0);
                    MessageBox.INSTANCE.Show(179, 0, 0, 0);
                    return;
                }
                else
                {
                    // For example, with 180 spent in the window and a price of 30, leftPay is 20,
                    // so the purchase is refused and 20.0 is shown.
                    float leftPay = Mathf.Max(200 - paylimit, 0);
                    if (leftPay < price)
                    {
                        Action<string> text1;
                        Action<string> text2;
                        MessageBox.INSTANCE.SetConfirmAdv(string.Empty, string.Empty, null, out text1, out text2, 0);
                        text1(PayTotalLessThan200Under16);
                        text2("当月剩余可付费金额:" + Mathf.Max(200 - paylimit, 0).ToString("F1") + "元");
                        ChangeState(0);
                        MessageBox.INSTANCE.Show(179, 0, 0, 0);
                        return;
                    }
                    else
                    {
                        realAct(payName);
                        return;
                    }
                }
            }
            else if (age < 18)
            {
                if (price > 100)
                {
                    Action<string> text1;
                    Action<string> text2;
                    MessageBox.INSTANCE.SetConfirmAdv(string.Empty, string.Empty, null, out text1, out text2, 0);
                    text1(PayOnceLessThan100Above16);
                    text2("当月剩余可付费金额:" + Mathf.Max(400 - paylimit, 0).ToString("F1") + "元");
                    ChangeState(0);
                    MessageBox.INSTANCE.Show(179, 0, 0, 0);
                    return;
                }
                else
                {
                    float leftPay = Mathf.Max(400 - paylimit, 0);
                    if (leftPay < price)
                    {
                        Action<string> text1;
                        Action<string> text2;
                        MessageBox.INSTANCE.SetConfirmAdv(string.Empty, string.Empty, null, out text1, out text2, 0);
                        text1(PayTotalLessThan400Above16);
                        text2("当月剩余可付费金额:" + Mathf.Max(400 - paylimit, 0).ToString("F1") + "元");
                        MessageBox.INSTANCE.Show(179, 0, 0, 0);
                        ChangeState(0);
                        return;
                    }
                    else
                    {
                        realAct(payName);
                        return;
                    }
                }
            }
            else
            {
                realAct(payName);
                return;
            }
        }
        // Players who are not logged in see the real-name menu with closing allowed; closing
        // proceeds to the purchase only when LimitPayCheck is off. With LimitRealName off, the
        // purchase goes through directly.
        if (LimitRealName)
        {
            MenuRealName.isCloseEnable = true;
            if (!LimitPayCheck)
            {
                MenuRealName.onClickClose = () => {
                    realAct(payName);
                };
            }
            else
            {
                MenuRealName.onClickClose = null;
            }
            Menu.INSTANCE.mRealName.Show();
            return;
        }
        realAct(payName);
    }

    /// <summary>
    /// Purchase history persisted as JSON under RN_PurchaseRecord; InitPayRecord replaces it
    /// wholesale and AddPay appends to it.
    /// </summary>
    List<PurchaseRecord> recordList = new List<PurchaseRecord>();

    private void InitPayRecord()
    {
        try
        {
            // Missing, unreadable or null data all end as an empty list, so recordList is never
            // null afterwards.
            recordList = JsonMapper.ToObject<List<PurchaseRecord>>(PlayerPrefs.GetString("RN_PurchaseRecord", string.Empty));
        }
        catch (System.Exception e)
        {
            recordList = new List<PurchaseRecord>();
        }
        if (recordList == null)
        {
            recordList = new List<PurchaseRecord>();
        }
        Debug.Log("InitPayRecord " + (recordList != null));
    }


    /// <summary>
    /// Sums records from the last 30 days (payDay greater than today minus 30, so today and the 29
    /// days before it) in tenths and converts back: records of 125 and 60 give 18.5.
    /// </summary>
    public float GetMonthTotalPay()
    {
        int sum = 0;
        int nowDay = (TimeData.ApplicationNowTime - pivot).Days;
        int lastMonth = nowDay - 30;
        for (int i = 0; i < recordList.Count; i++)
        {
            if (recordList[i].payDay > lastMonth)
            {
                sum += recordList[i].price;
            }
        }
        return sum / 10f;
    }

    public void AddPay(string sku, float price)
    {
        // Saves the whole list after each add, so the stored history matches memory.
        recordList.Add(new PurchaseRecord(sku, price));
        PlayerPrefs.SetString("RN_PurchaseRecord", JsonMapper.ToJson(recordList));
    }
    #region 实名验证服务的设置

    /// <summary>
    /// Until a config response succeeds, retries on ticks where checkCounter is 0, 5, 10 and so on,
    /// that is, every fifth minute starting with the first.
    /// </summary>
    private void CheckConfig()
    {
        if (!isConfigLoaded)
        {
            if (checkCounter % 5 == 0)
            {
                LoadConfig();
            }
            checkCounter++;
        }
    }

    private void LoadConfig()
    {


        // Without network the attempt is marked finished so Update can run on the defaults;
        // isConfigLoaded stays false, so CheckConfig retries later.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            //放弃加载配置
            hasLoadConfig = true;
            return;
        }
        WebTextRequest.Request(WebURLUtil.MAIN_SERVER + "q?k=lvldbmsg&para=" + "_RealName_" + IabController.URLAddString(), LoadConfigSuccess, LodConfigFailed);
    }

    private void LoadConfigSuccess(WebTextRequest req)
    {
        hasLoadConfig = true;
        isConfigLoaded = true;
        string text = req.text.Trim();
        Debug.Log("LodConfigSuccess " + text);
        // Expects four characters, each '1' to enable the matching flag; for example "1011" turns
        // off only LimitTime. Shorter replies leave the flags as they were.
        if (text.Length >= 4)
        {
            LimitPay = text[0] == '1';
            LimitTime = text[1] == '1';
            LimitPayCheck = text[2] == '1';
            LimitRealName = text[3] == '1';
        }
    }

    private void LodConfigFailed(WebTextRequest req)
    {
        // A failed request still unblocks Update; the flags keep their current values and
        // CheckConfig retries.
        hasLoadConfig = true;
    }
    #endregion
}

#region 购买历史

/// <summary>
/// One purchase: a day index counted from RealNameController.pivot and the price in tenths as an
/// integer.
/// </summary>
public class PurchaseRecord
{
    /// <summary>
    /// 支付时间(天)
    /// </summary>
    public int payDay;
    /// <summary>
    /// 支付类型
    /// </summary>
    public string sku = string.Empty;
    /// <summary>
    /// 价格
    /// </summary>
    public int price = 1;

    /// <summary>
    /// Parameterless constructor, used when JsonMapper rebuilds records from the saved JSON.
    /// </summary>
    public PurchaseRecord()
    {
    }

    public PurchaseRecord(string sku, float price)
    {
        this.sku = sku;
        this.payDay = (TimeData.ApplicationNowTime - RealNameController.pivot).Days;
        // Stored in tenths and truncated: 6.49 becomes 64, which GetMonthTotalPay reads back as
        // 6.4.
        this.price = (int)(price * 10);
    }
}
#endregion

#region 折扣的相关内容
/// <summary>
/// Plain data holder with no behaviour in this class; its fields are only declared here.
/// </summary>
public class SaleData
{
    /// <summary>
    /// 活动开始时间
    /// </summary>
    public string startTime;
    /// <summary>
    /// 活动的锚定点
    /// 双倍:0
    /// 1.5折_1件 1
    /// 1.5折_多件 2
    /// 甩卖送玩家 3
    /// </summary>
    public int saleIndex;
    /// <summary>
    /// 类型(优先级)
    /// 1双倍 2折扣 3甩卖送玩家
    /// </summary>
    public int saleType;
    /// <summary>
    /// 活动的持续时间
    /// </summary>
    public int duration;
}
#endregion
