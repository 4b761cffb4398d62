/*
 * Shows a general package offer from currentData, which the caller must assign before Show, and
 * buys it through IabController. Festival packages show a countdown computed from the package's
 * own start date and duration, refreshed about once per real-time second; other packages move the
 * description to wordPosition and show no timer. When the countdown ends or the data is missing,
 * the pop-up hides and runs the one-shot autoHideAct. Hide writes the menu tag captured at Show
 * back to Menu.INSTANCE.currentMenuTag, and HideEnd puts the moved label back and switches off
 * restoreObjects.
 */
using UnityEngine;
public class NormalPackSales : MenuAbs
{
    public const int MTag = 2104;
    public override int TAG
    {
        get { return MTag; }
    }

    #region Define Vars
    public UIPanel panel;
    public TweenUIPanel panelTweener;
    public TweenScale scaleTweener;
    public UISprite iconSprite;
    public UILabel title;
    public UILabel rewardLabel;
    public UILabel costLabel;
    public UILabel timeLabel;
    public UILabel word;

	public UILabel originalPrice;
	public UILabel norwPrice;

	public GameObject LightObject;
	public UISprite clockSprite;
    public UISprite leftTopSale;

	public GameObject priceRight;
	public GameObject priceRight1;

	/// <summary>
	/// Must be set before Show; Refresh and Update read it without a null check.
	/// </summary>
	public PackageData currentData;

	public GameObject discountObj;
    #endregion

    /// <summary>
    /// Starting at -1 makes the first festival Update refresh at once, since realtimeSinceStartup
    /// is never negative.
    /// </summary>
    private float lastRefreshTime = -1;

	private System.Collections.Generic.List<GameObject> restoreObjects = new System.Collections.Generic.List<GameObject>();


    /// <summary>
    /// One-shot callback run and then cleared when the countdown reaches zero or currentData is
    /// null.
    /// </summary>
    public static System.Action autoHideAct = null;


	#region Word Position Modify
	/// <summary>
	/// Description position used only for non-festival packages; savedWordPosition keeps the old
	/// position for HideEnd.
	/// </summary>
	public Vector3 wordPosition = Vector3.zero;
	Vector3 savedWordPosition = Vector3.zero;

	#endregion

	#region Refresh Methods
	/// <summary>
	/// Menu.INSTANCE.preMenuTag captured in Show and written back to currentMenuTag in Hide.
	/// </summary>
	int lastPre;
	private void Refresh()
	{
		restoreObjects.Clear();
		if(currentData.dependOnFestival){
			timeLabel.gameObject.SetActive(true);
			clockSprite.gameObject.SetActive(true);
		}else{
			savedWordPosition = word.transform.localPosition;
			word.transform.localPosition = wordPosition;
		}
		priceRight.SetActive(true);
		priceRight1.SetActive(true);
		title.gameObject.SetActive(true);
		// All three objects are listed whatever branch ran, so HideEnd switches them off even if
		// this opening left them hidden.
		restoreObjects.Add(timeLabel.gameObject);
		restoreObjects.Add(clockSprite.gameObject);
		restoreObjects.Add(title.gameObject);

		// This pop-up shows the original and current prices but never the discount badge.
		discountObj.SetActive(false);

		title.text = currentData.name;
		word.text = currentData.descript;
		iconSprite.spriteName = "menu_package_" + currentData.packageIndex;
		iconSprite.MakePixelPerfect();
		
		leftTopSale.spriteName = "package_duration";
		
		leftTopSale.MakePixelPerfect();

		rewardLabel.text = CommonTools.ConvertRewardString(currentData.rewardString);
		costLabel.text = currentData.price + "元";
		originalPrice.text = currentData.originPrice + "元";
		norwPrice.text = currentData.price + "元";
		LightObject.transform.localScale = MenuGemSales.GetLightSize(iconSprite);
		// Only festival packages fill the countdown here; Update keeps it going afterwards.
		if(currentData.dependOnFestival){
			RefreshTime();
		}
	}
    #endregion

    void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && Menu.isTouchable && !Constants.isTutorial && Menu.INSTANCE.currentMenuTag == MTag){
			if(MessageBox.INSTANCE.rootObj.activeSelf){
				MessageBox.INSTANCE.BackClick();
			}else{
				BackClick();
			}
		}

		// Abs keeps the one-second throttle working if the stored time is ahead of the clock.
		if(currentData.dependOnFestival && Mathf.Abs(Time.realtimeSinceStartup - lastRefreshTime) >= 1f)
        {
            lastRefreshTime = Time.realtimeSinceStartup;
            RefreshTime();
        }
	}

    #region Time Refresh
    void RefreshTime()
    {
        if (currentData != null)
        {
            // Packages without a duration leave the label untouched.
            if (!currentData.haveDuration) { return; }
            // For example, a duration of 86400 with a start 3600 seconds ago leaves 82800; a start
            // in the future counts as 0 used seconds.
            int usedSeconds = (int)(NoticeDatas.ApplicationNowTime - currentData.startDateValue).TotalSeconds;
            usedSeconds = Mathf.Max(0, usedSeconds);
            int secondsToEnd = (int)currentData.duration - usedSeconds;
            // The label is still written after hiding, in the same call.
            if (secondsToEnd <= 0)
            {
                Hide();
                if (autoHideAct != null)
				{
					autoHideAct();
					autoHideAct = null;
				}
            }
            timeLabel.text = CommonTools.FormatTime(secondsToEnd);
        }
		else
		{
			Hide();
			if (autoHideAct != null)
			{
				autoHideAct();
				autoHideAct = null;
			}
		}
    }
    #endregion
	
	#region Override State Methods
	public override void Show ()
	{
        base.Show();
		// Recorded before base state changes are made elsewhere, so Hide can restore it.
		lastPre = Menu.INSTANCE.preMenuTag;
        Menu.SetTouchable(false);
		MenuGemSales.showGem = false;
		gameObject.SetActive(true);
		enabled = true;
		panelTweener.from = 0;
		panelTweener.to = 1;
		panelTweener.ResetStart();
		panelTweener.ResetFactor();
		panelTweener.duration = 0.2f;
		panelTweener.callWhenFinished = "ShowEnd";
		panelTweener.eventReceiver = gameObject;
		panelTweener.Play(true);

		scaleTweener.ResetStart();
		scaleTweener.ResetFactor();
		scaleTweener.duration = 0.35f;
		scaleTweener.dampShakTimes = 1.1f;
		scaleTweener.Play(true);
		Refresh();
	}
	
	public override void Hide ()
	{		
		panelTweener.from = panel.alpha;
		panelTweener.to = 0;
		panelTweener.ResetStart();
		panelTweener.ResetFactor();
		panelTweener.duration = 0.15f;
		panelTweener.callWhenFinished = "HideEnd";
		panelTweener.eventReceiver = gameObject;
		panelTweener.Play(true);

		// The tag is restored before ReverseTag runs, so the menu that was active before this
		// pop-up becomes current again.
		Menu.INSTANCE.currentMenuTag = lastPre;
        Menu.INSTANCE.ReverseTag();
    }
	

	
	public void ShowEnd()
	{
        if (CurrentTag != TAG) return;
        if (showEndDelegate != null) showEndDelegate(this);
	}
	public void HideEnd ()
	{
        if (CurrentTag != TAG) return;
        gameObject.SetActive(false);
		enabled = false;
		foreach(GameObject go in restoreObjects){
			go.SetActive(false);
		}

		// Only non-festival packages had their description moved in Refresh.
		if(!currentData.dependOnFestival){
			word.transform.localPosition = savedWordPosition;
		}
	}
	
	#endregion
	
	public void CloseClick ()
	{
        if (CurrentTag != TAG) return;
        Hide ();
		AudioManager.INSTANCE.Play ("UI/button2");
	}
	public override void BackClick()
	{
        if (CurrentTag != TAG) return;
        CloseClick ();
	}
	public void BuyClick()
	{
        if (CurrentTag != TAG) return;
        AudioManager.INSTANCE.Play("UI/button2");
		// Single-purchase packages close before the purchase; packages with multiBuy set stay open
		// for another buy.
		if(!currentData.multiBuy){
			Hide();
		}
		IabController.purchaseSuccessAct = ()=>{
			SaleControl.current = null;//将它设为空
            Profile.SetSaleData();
            Menu.INSTANCE.mMission.leftbar.Refresh();
        };
		IabController.saleAmount = 0f;
		// Buys by the package's own packageIndex, with the success action assigned just before.
		IabController.Purchase("package", currentData.packageIndex);
	}
}
