/*
 * Runs a three-reel slot machine menu. A click on the spin button either charges gold and may
 * pre-roll a weapon prize, or is free on the first spin; it then starts every reel and three
 * staggered looping roll sounds. Each reel's end callback stops its own sound, and the last reel's
 * callback builds the reward string from the reels' preselected items, shows it after a delay and
 * re-enables the button. The paid-spin count and the first-spin flag persist in PlayerPrefs. Show
 * and Hide fade the panel with a tween that calls back ShowEnd or HideEnd by name.
 */
using UnityEngine;

public class MenuSlot : MenuAbs
{
    public const int MTag = 1013;

    public override int TAG
    {
        get { return MTag; }
    }

    public UIPanel panel;
    public TweenUIPanel panelTweener;
    public TweenScale scaleTweener;
    public TweenRotation rotTweener;

    public SlotSpinner[] spinners;
    public SlotMenuLights lights;
    public SlotMenuSpinButton spinBtn;
    public SlotRollBar rollBar;

    public UILabel remainCountLabel;

    /// <summary>
    /// Static, so the weapon result set by GemSpinCheck during a click is still there when SpinEnd
    /// reads it after the reels stop.
    /// </summary>
    public static bool isFirstSpin = false;
    public static bool isGetWeapon = false;
    public static string weaponName = string.Empty;

    /// <summary>
    /// Count of paid spins, mirrored from the PlayerPrefs key gemSpinTimes; it picks the weapon
    /// schedule step in GemSpinCheck.
    /// </summary>
    public static int gemSpinTimes = 0;

    private AudioSource spinSource1;
    private AudioSource spinSource2;
    private AudioSource spinSource3;


    private void Awake()
    {
        // Reels 0 and 1 only stop their roll sounds; reel 2's end runs SpinEnd, which settles the
        // reward for all three reels.
        spinners[0].spinEndDelegate += Spin1End;
        spinners[1].spinEndDelegate += Spin2End;
        spinners[2].spinEndDelegate += SpinEnd;

        spinBtn.clickDelegate += SpinClick;

        // A missing key reads as 0, so a new player gets a free first spin; SpinEnd writes 1 once
        // that spin finishes.
        isFirstSpin = PlayerPrefs.GetInt("isFirstSpin", 0) == 0;
        gemSpinTimes = PlayerPrefs.GetInt("gemSpinTimes", 0);
    }
    
    private bool isSpinning = false;
    private void SpinClick(int state)
    {
        switch (state)
        {
            // A paid spin costs 60 gold. With less gold only a message box shows and no spin
            // starts, though the click sound still plays.
            case SlotMenuSpinButton.StateNormal:
                const int money = 60;
                if (Profile.Gold >= money)
                {
                    Profile.UpdateGold(-money);
                    Menu.INSTANCE.goldEffect.ShowJewel(money);
                    Menu.INSTANCE.mTopbar.RefreshMoney();
                    GemSpinCheck();
                    Spin();
                }
                else
                {
                    MessageBox.INSTANCE.Show(170, 1, 300, 0);
                }
                AudioManager.INSTANCE.Play("UI/button2");
                break;
            // The free spin skips the charge and GemSpinCheck, so it neither counts as a paid spin
            // nor rolls for a weapon.
            case SlotMenuSpinButton.StateFirst:
                Spin();
                AudioManager.INSTANCE.Play("UI/button2");
                break;
            case SlotMenuSpinButton.StateGray:
            default:
                break;
        }
    }

    /// <summary>
    /// The count is reread from PlayerPrefs, incremented and saved before it is checked. Paid spins
    /// 1-3 give no weapon, 4-7 roll, 8-15 give none, 16-29 roll, and spin 30 gives the M60 outright
    /// if it is not owned. Every spin after 30 rolls.
    /// </summary>
    private void GemSpinCheck()
    {
        gemSpinTimes = PlayerPrefs.GetInt("gemSpinTimes", 0);
        gemSpinTimes++;
        PlayerPrefs.SetInt("gemSpinTimes", gemSpinTimes);
        if (gemSpinTimes <= 3)
        {
            isGetWeapon = false;
        }else if(gemSpinTimes <= 7)
        {
            TryGetWeapon();
        }
        else if (gemSpinTimes <= 15)
        {
            isGetWeapon = false;
        }
        else if(gemSpinTimes <= 29)
        {
            TryGetWeapon();
        }
        else if(gemSpinTimes <= 30)
        {
            isGetWeapon = false;
            GunData gund = ProfileGunData.GetGunData("M60");
            if(!gund.isOwned)
            {
                isGetWeapon = true;
                weaponName = "m60";
            }
        }else{
            TryGetWeapon();
        }
    }

    
    private void TryGetWeapon()
    {
        // One roll in [0,1] serves both weapons: below 0.02 gives the M60 and above 0.99 gives the
        // AWP. Because the two bands never overlap, a single spin can't win both.
        float roll = UnityEngine.Random.Range(0.0f, 1.0f);
        GunData gund = ProfileGunData.GetGunData("M60");
        if (!gund.isOwned)
        {
            if (roll < 0.02f)
            {
                isGetWeapon = true;
                weaponName = "m60";
                return;
            }
        }

        // The AWP can only drop after 50 paid spins, and only if it is not owned. Either
        // successful branch returns early, so isGetWeapon ends up false only when nothing is won.
        if(gemSpinTimes > 50)
        {
            GunData gund2 = ProfileGunData.GetGunData("AWP");
            if (!gund2.isOwned)
            {
                if (roll > 0.99f)
                {
                    isGetWeapon = true;
                    weaponName = "awp";
                    return;
                }
            }
        }

        isGetWeapon = false;
    }

    /// <summary>
    /// Marks the machine busy so CloseClick does nothing. The button turns gray until SpinEnd sets
    /// it back to normal.
    /// </summary>
    private void Spin()
    {
        isSpinning = true;

        for (int i = 0, len = spinners.Length; i < len; i++)
        {
            spinners[i].Spin();
        }

        lights.SetSpeed(10);
        spinBtn.SetState(SlotMenuSpinButton.StateGray);
        rollBar.SetRoll();

        StartCoroutine("PlayRoll");

        // Clamped so the daily count never goes below 0, even if a spin starts at 0.
        Profile.dailyCasinoCount = Mathf.Max(Profile.dailyCasinoCount - 1, 0);
        Profile.UpdateDailyTask();
        remainCountLabel.text = "今日剩余可抽奖次数:" + Profile.dailyCasinoCount + "次";
    }

    /// <summary>
    /// Starts the three looping roll sounds at 0.4, 0.7 and 0.9 seconds. The first one started is
    /// stored for reel 1.
    /// </summary>
    private System.Collections.IEnumerator PlayRoll()
    {
        yield return new WaitForSeconds(0.4f);
        spinSource2 = AudioManager.INSTANCE.Play("UI/slot_roll", Vector3.zero, true);
        yield return new WaitForSeconds(0.3f);
        spinSource1 = AudioManager.INSTANCE.Play("UI/slot_roll", Vector3.zero, true);
        yield return new WaitForSeconds(0.2f);
        spinSource3 = AudioManager.INSTANCE.Play("UI/slot_roll", Vector3.zero, true);
    }

    private void Spin1End()
    {
        // If a reel stops before PlayRoll has created its source, the field is still null or holds
        // an already destroyed source. The empty catch lets the reel end quietly in that case.
        try
        {
            spinSource1.Stop();
            Destroy(spinSource1.gameObject);
            AudioManager.INSTANCE.Play("UI/boxget", Vector3.zero, 1, 0.6f, false, true);
        }
        catch (System.Exception)
        {
        }
    }

    private void Spin2End()
    {
        try
        {
            spinSource2.Stop();
            Destroy(spinSource2.gameObject);
            AudioManager.INSTANCE.Play("UI/boxget", Vector3.zero, 1, 0.6f, false, true);
        }
        catch (System.Exception)
        {
        }
    }

    private void SpinEnd()
    {
        isSpinning = false;

        lights.SetSpeed(1.5f);
        spinBtn.SetState(SlotMenuSpinButton.StateNormal);

        try
        {
            spinSource3.Stop();
            Destroy(spinSource3.gameObject);
            AudioManager.INSTANCE.Play("UI/boxget", Vector3.zero, 1, 0.6f, false, true);
        }
        catch (System.Exception)
        {
        }

        SlotDataItem di0 = spinners[0].preSelectedItem;
        SlotDataItem di1 = spinners[1].preSelectedItem;
        SlotDataItem di2 = spinners[2].preSelectedItem;
        
        // Every "mul" reel multiplies the other reels' counts. For example, gold 100, mul 2 and
        // gem 5 give mulScale 2 and the reward "gold,200;gem,10".
        int mulScale = 1;
        for (int i = 0, len = spinners.Length; i < len; ++i)
        {
            if (spinners[i].preSelectedItem.name.Equals("mul"))
            {
                mulScale *= spinners[i].preSelectedItem.count;
            }
        }

        string reward = string.Empty;

        if (!di0.name.Equals("mul"))
        {
            reward += di0.name + "," + di0.count * mulScale + ";";
        }
        if (!di1.name.Equals("mul"))
        {
            reward += di1.name + "," + di1.count * mulScale + ";";
        }
        if (!di2.name.Equals("mul"))
        {
            // The third entry gets no trailing semicolon, unlike the first two.
            reward += di2.name + "," + di2.count * mulScale;
        }

        // A weapon won on a paid spin replaces the whole reel reward with a single "name,1;"
        // entry.
        if(!isFirstSpin && isGetWeapon)
        {
            reward = weaponName + ",1;";
        }
        

        StartCoroutine(ShowReward(reward));

        double gold = 0;
        if (di0.name.Equals("gold"))
        {
            gold += di0.count * mulScale;
        }
        if (di1.name.Equals("gold"))
        {
            gold += di1.count * mulScale;
        }
        if (di2.name.Equals("gold"))
        {
            gold += di2.count * mulScale;
        }

        if(isFirstSpin)
        {
            RecordUtil.recordEvent("FreeSpin");
        }else{
            RecordUtil.recordEvent("Spin");
        }

        // The flag is cleared only after the first spin's reward has been built and its event
        // recorded, so both still see it as the free spin.
        if(isFirstSpin)
        {
            isFirstSpin = false;
            PlayerPrefs.SetInt("isFirstSpin", 1);
        }
    }

    /// <summary>
    /// Touch input stays blocked during the 0.6 second pause, so nothing else can be clicked before
    /// the reward box appears.
    /// </summary>
    private System.Collections.IEnumerator ShowReward(string rewardStr)
    {
        Menu.SetTouchable(false);
        yield return new WaitForSeconds(0.6f);
        MessageBox.INSTANCE.ShowWithMsg(100, 0, 0, 0, rewardStr);
        Menu.SetTouchable(true);
        Refresh();
    }

    /// <summary>
    /// The button is hidden once the daily count reaches 0, and the label shows the remaining
    /// count.
    /// </summary>
    private void Refresh()
    {
        if (isFirstSpin)
        {
            spinBtn.SetState(SlotMenuSpinButton.StateFirst);
        }
        else
        {
            spinBtn.SetState(SlotMenuSpinButton.StateNormal);
        }
        remainCountLabel.text = "今日剩余可抽奖次数:" + Profile.dailyCasinoCount + "次";
        if (Profile.dailyCasinoCount > 0)
        {
            spinBtn.gameObject.SetActive(true);
        }
        else
        {
            spinBtn.gameObject.SetActive(false);
        }
    }



    public override void Show()
    {
        gameObject.SetActive(true);

        // Fades the panel in from 0 to 1 over PanelShowDu, then the tweener calls ShowEnd on this
        // object.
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

        rotTweener.ResetFactor();
        rotTweener.ResetStart();
        rotTweener.Play(true);

        Refresh();

        AudioManager.INSTANCE.PlayBG("UI/slots_music");
    }

    public override void Hide()
    {
        // Fades out from the current alpha, so a Hide during the fade-in doesn't jump. It takes
        // 75% of the show duration, and HideEnd then deactivates the object.
        panelTweener.from = panel.alpha;
        panelTweener.to = 0;
        panelTweener.ResetStart();
        panelTweener.ResetFactor();
        panelTweener.duration = PanelShowDu * 0.75f;
        panelTweener.callWhenFinished = "HideEnd";
        panelTweener.eventReceiver = gameObject;
        panelTweener.Play(true);

        Menu.INSTANCE.ReverseTag();
        
        AudioManager.INSTANCE.PlayBG("Bg/menu");
    }

    public void ShowEnd()
    {
        if (showEndDelegate != null)
        {
            showEndDelegate(this);
        }
    }

    public void HideEnd()
    {
        gameObject.SetActive(false);
    }

    public void CloseClick()
    {
        // Closing is ignored while the reels are spinning, so SpinEnd always runs on an active
        // menu.
        if (!isSpinning)
        {
            Hide();
            AudioManager.INSTANCE.Play("UI/button2");
        }
    }
}
