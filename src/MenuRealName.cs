using System;
using System.Globalization;
using UnityEngine;
/// <summary>
/// Real-name dialog: the player types a name and an ID number. A name with a valid ID records the
/// birth year and signs the player in; closing is allowed only while isCloseEnable is set.
/// </summary>
public class MenuRealName : MenuAbs
{
    public const int MTag = 1014;
    public override int TAG
    {
        get { return MTag; }
    }
    public const string IdTip = "请输入姓名和身份证号码";
    public const string IdError = "请输入正确的身份证号码";

    public static bool isCloseEnable = true;
    /// <summary>
    /// One-shot callback run after a close; cleared after running.
    /// </summary>
    public static System.Action onClickClose = null;

    #region Define Vars
    public UIPanel panel;
    public TweenUIPanel panelTweener;
    public TweenScale scaleTweener;
    public UILabel nameLabel;
    public UILabel idLabel;
    public UILabel tipLabel;
    #endregion

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && Menu.isTouchable && !Constants.isTutorial && Menu.INSTANCE.currentMenuTag == MTag)
        {
            if (MessageBox.INSTANCE.rootObj.activeSelf)
            {
                MessageBox.INSTANCE.BackClick();
            }
            else
            {
                BackClick();
            }
        }
    }

    static readonly int[] IdWeights = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };

    /// <summary>
    /// 18 characters: the birth date (yyyyMMdd from the 7th) is a real day not after today and the
    /// last one is the check digit of the first 17 (ISO 7064 MOD 11-2).
    /// </summary>
    private static bool IsValidId(string id)
    {
        DateTime born;
        if (id == null || id.Length != 18) return false;
        if (!DateTime.TryParseExact(id.Substring(6, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out born)
            || born > TimeData.ApplicationNowTime) return false;
        int sum = 0;
        for (int i = 0; i < 17; i++)
        {
            if (id[i] < '0' || id[i] > '9') return false;
            sum += (id[i] - '0') * IdWeights[i];
        }
        return id[17] == "10X98765432"[sum % 11];
    }

    #region Override State Methods
    public override void Show()
    {
        base.Show();
        Menu.SetTouchable(false);
        gameObject.SetActive(true);
        enabled = true;
        tipLabel.text = IdTip;
        panelTweener.from = 0;
        panelTweener.to = 1;
        panelTweener.ResetStart();
        panelTweener.ResetFactor();
        panelTweener.duration = PanelShowDu;
        panelTweener.callWhenFinished = "ShowEnd";
        panelTweener.eventReceiver = gameObject;
        panelTweener.Play(true);

        scaleTweener.ResetStart();
        scaleTweener.ResetFactor();
        scaleTweener.duration = 0.35f;
        scaleTweener.dampShakTimes = 1.1f;
        scaleTweener.Play(true);
    }

    public override void Hide()
    {
        panelTweener.from = panel.alpha;
        panelTweener.to = 0;
        panelTweener.ResetStart();
        panelTweener.ResetFactor();
        panelTweener.duration = PanelShowDu * 0.75f;
        panelTweener.callWhenFinished = "HideEnd";
        panelTweener.eventReceiver = gameObject;
        panelTweener.Play(true);
        Menu.INSTANCE.ReverseTag();
    }

    public void ShowEnd()
    {
        if (CurrentTag != TAG) return;
        if (showEndDelegate != null) showEndDelegate(this);
    }
    public void HideEnd()
    {
        if (CurrentTag != TAG) return;
        gameObject.SetActive(false);
        enabled = false;
        // The pop-up under the dialog answers its buttons again.
        CurrentTag = Menu.INSTANCE.currentMenuTag;
    }
    #endregion

    public void ConfirmClick()
    {
        if (CurrentTag != TAG) return;
        AudioManager.INSTANCE.Play("UI/button2");
        string id = idLabel.text.Trim();
        if (nameLabel.text.Trim() == string.Empty || !IsValidId(id))
        {
            tipLabel.text = IdError;
            return;
        }
        Profile.bornYear = int.Parse(id.Substring(6, 4));
        Profile.isUserLogin = true;
        Hide();
    }

    public void CloseClick()
    {
        if (CurrentTag != TAG || !isCloseEnable) return;
        AudioManager.INSTANCE.Play("UI/button2");
        Hide();
        System.Action act = onClickClose;
        onClickClose = null;
        if (act != null) act();
    }
    public override void BackClick()
    {
        if (CurrentTag != TAG) return;
        CloseClick();
    }
}
