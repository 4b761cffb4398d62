using UnityEngine;
/// <summary>
/// Real-name dialog: the player types a name and an ID number. A valid ID records the birth year
/// and signs the player in; closing is allowed only while isCloseEnable is set.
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

    private static bool IsValidId(string id)
    {
        if (id == null || id.Length != 18) return false;
        for (int i = 0; i < 17; i++)
        {
            if (!char.IsDigit(id[i])) return false;
        }
        return char.IsDigit(id[17]) || id[17] == 'X';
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
    }
    #endregion

    public void ConfirmClick()
    {
        if (CurrentTag != TAG) return;
        AudioManager.INSTANCE.Play("UI/button2");
        string id = idLabel.text.Trim();
        if (!IsValidId(id))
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
