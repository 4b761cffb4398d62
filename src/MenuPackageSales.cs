/*
 * Runs a timed package-sale pop-up for one of four fixed packages, each with its own reward and
 * weapon-power text, and buys it through IabController. Show(int) clamps the index and picks a
 * PackageData through packageIndex. Show() animates the panel in and calls Refresh, which fills
 * the labels from that data. Update handles Escape and calls RefreshTimer about once per unscaled
 * second; RefreshTimer hides the pop-up when there is no current sale, when the current sale is a
 * gem sale, or when the shared packageStartTime plus the sale duration has passed. HideEnd
 * switches off the panel and restoreObjects after the fade-out.
 */
using UnityEngine;
using System.Collections.Generic;
public class MenuPackageSales : MenuAbs
{
	public const int MTag = 1010;
	public override int TAG
	{
		get{ return MTag; }
	}
	
    /// <summary>
    /// Clamped to 0..3; it selects the packageIndex entry and the row at the same position in
    /// allReward and powerStrs.
    /// </summary>
    private int index;
    #region Define Vars
	public UIPanel panel;
	public TweenUIPanel panelTweener;
	public TweenScale scaleTweener;
	public UISprite iconSprite;
	public UILabel titleLabel;
	public UILabel price;
	public UILabel priceSprite;
	public UISprite discount;
	public UILabel originPrice;
	public UILabel nowPrice;
	public UILabel timeLabel;
    public UISprite clockSprite;
    public UILabel rewardLabel;
	public UILabel word;
	public UILabel maxPower;
    
    public UISprite leftTopSale;
    #endregion
    
    /// <summary>
    /// Reward text per index, in the same order as packageIndex; both arrays must keep four
    /// entries.
    /// </summary>
    string[] allReward = new string[]{"g+20\n\nc+6000\n\nv+30","g+50\n\nc+20000\n\nv+100","g+100\n\nc+80000","g+800\n\nc+100000"};
	/// <summary>
	/// The square-bracket hex code is NGUI colour markup that tints the power number green.
	/// </summary>
	string[] powerStrs = new string[]{"AK47 最大火力 [55cc55]600", "M4 最大火力 [55cc55]1000", "AUG 最大火力 [55cc55]1252","M249 最大火力 [55cc55]1500"};

	public GameObject LightObject;

	/// <summary>
	/// Children switched on in Refresh and switched back off in HideEnd.
	/// </summary>
	private List<GameObject> restoreObjects = new List<GameObject>();

    #region Refresh Methods
	/// <summary>
	/// Needs currentData and index to be set first by Show(int).
	/// </summary>
	public void Refresh()
	{
		restoreObjects.Clear();
		restoreObjects.Add(titleLabel.gameObject);
		restoreObjects.Add(maxPower.gameObject);
		restoreObjects.Add(clockSprite.gameObject);
		restoreObjects.Add(timeLabel.gameObject);
		
		titleLabel.gameObject.SetActive(true);
		maxPower.gameObject.SetActive(true);
		timeLabel.gameObject.SetActive(true);
		clockSprite.gameObject.SetActive(true);
		
		// The icon comes from the data's own packageIndex, while the reward and power texts come
		// from the clamped index.
		iconSprite.spriteName = "menu_package_" + currentData.packageIndex;
		iconSprite.MakePixelPerfect();

		leftTopSale.spriteName = "package_duration";
		
		leftTopSale.MakePixelPerfect();
		
		originPrice.text = currentData.originPrice + "元";
		nowPrice.text = currentData.price + "元";
		
		//show Right Panel
		price.gameObject.SetActive(false);
		priceSprite.gameObject.SetActive(false);
		// The badge sprite name is built from the data's discount value and then shrunk to 80%
		// after MakePixelPerfect.
		discount.spriteName = "discount_" + currentData.discount;
		discount.MakePixelPerfect();
		discount.transform.localScale = new Vector3(discount.transform.localScale.x * 0.8f, discount.transform.localScale.y * 0.8f, 1);
		discount.gameObject.SetActive(true);

		rewardLabel.text = allReward[index];
		word.text = currentData.descript;
		titleLabel.text = currentData.name;
    	maxPower.text = powerStrs[index];
		// Uses the same glow sizing as the gem pop-up, applied after the icon has its
		// pixel-perfect size.
		LightObject.transform.localScale = MenuGemSales.GetLightSize(iconSprite);
		RefreshTimer();
	}

	private const float refreshInterval = 1f;
	private const float warningRemain = 3600f * 2;
	
	
	/// <summary>
	/// With refreshInterval at 1, the first Update-driven refresh comes half a second after load.
	/// </summary>
	private float timer = 0.5f;//0.5f 初始的时候先刷新一次
	void RefreshTimer()
	{
		// Clearing SaleControl.current on purchase success closes this pop-up on the next tick.
		if(SaleControl.current == null || SaleControl.current.saleType == SaleType.Gem){
			Hide();
			return;
		}
		float totalSeconds = (float)(NoticeDatas.ApplicationNowTime - SaleControl.packageStartTime).TotalSeconds;
		float timeToNext = SaleControl.current.duration - totalSeconds;
		// Clamped so the label shows zero; Hide is called on each tick until HideEnd disables the
		// component.
		if(timeToNext <= 0){
			timeToNext = 0;
            Hide();
        }
		timeLabel.text = CommonTools.FormatTime((int)timeToNext);
		// At or below 7200 seconds left, the countdown turns red.
		if(timeToNext <= warningRemain){
			timeLabel.color = Color.red;
		}else{
			timeLabel.color = Color.white;
		}
	}
    #endregion

    #region AutoHide
    void Update ()
	{
		// Escape works only while this menu is current and touchable outside the tutorial; an open
		// message box handles it first.
		if(Input.GetKeyDown(KeyCode.Escape) && Menu.isTouchable && !Constants.isTutorial && Menu.INSTANCE.currentMenuTag == MTag){
			if(MessageBox.INSTANCE.rootObj.activeSelf){
				MessageBox.INSTANCE.BackClick();
			}else{
				BackClick();
			}
		}
		// Uses unscaled time, so the countdown runs even with Time.timeScale at 0.
		timer += Time.unscaledDeltaTime;
		if(timer >= refreshInterval){
			timer = 0;
			RefreshTimer();
		}
    }
	#endregion



	/// <summary>
	/// Maps the clamped index 0..3 to PackageDatas.alllist positions 0, 3, 4 and 5.
	/// </summary>
	public static int[] packageIndex = new int[]{0,3,4,5};

	public static bool showPack = false;

	PackageData currentData;

	/// <summary>
	/// Reverse lookup of packageIndex; for example, 4 gives 2, and a value not in the table gives
	/// -1, which Show(int) would clamp to 0.
	/// </summary>
	public static int GetIndexOfPackage(int fpackageIndex)
	{
		for (int i = 0, l = MenuPackageSales.packageIndex.Length; i < l; i++)
		{
			if (MenuPackageSales.packageIndex[i] == fpackageIndex)
				return i;
		}
		return -1;
	}

	public void Show(int index){
		// For example, index 7 clamps to 3 and selects alllist[5].
		this.index = Mathf.Clamp(index,0,3);
		currentData = PackageDatas.alllist[packageIndex[this.index]];
        Show();
	}

    #region Override State Methods

    public override void Show ()
	{
        base.Show();
        // Input is blocked while the pop-up opens, and both pending-sale flags are cleared.
        Menu.SetTouchable(false);
		showPack = false;
		MenuGemSales.showGem = false;
		gameObject.SetActive(true);
		enabled = true;
		// The 0.2 s fade-in calls ShowEnd by name when it finishes; the 0.35 s scale tween runs
		// alongside it.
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
		// Fades out from the current alpha over 0.15 s, then the tween calls HideEnd.
		panelTweener.from = panel.alpha;
		panelTweener.to = 0;
		panelTweener.ResetStart();
		panelTweener.ResetFactor();
		panelTweener.duration = 0.15f;
		panelTweener.callWhenFinished = "HideEnd";
		panelTweener.eventReceiver = gameObject;
		panelTweener.Play(true);
        Menu.INSTANCE.ReverseTag();
    }
	

	public void ShowEnd()
	{
        // Tween callbacks do nothing unless this menu is CurrentTag.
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
        // Success records the weapon package, clears and saves the current sale (closing the pop-up
        // on the next tick), refreshes the offers bar and hides the full-screen loading.
        IabController.purchaseSuccessAct = ()=>{
			Menu.WeaponPackageBuyed(currentData);
			SaleControl.current = null;//将它设为空
			Profile.SetSaleData();
			Menu.INSTANCE.mMission.leftbar.Refresh();
			FullScreenLoading.Hide();
		};
		// Buys the "package" item with the table entry for the clamped index, not
		// currentData.packageIndex, with saleAmount set to 0 unlike the gem pop-up.
		IabController.saleAmount = 0f;
		IabController.Purchase("package", packageIndex[this.index]);
		AudioManager.INSTANCE.Play("UI/button2");
	}
}
