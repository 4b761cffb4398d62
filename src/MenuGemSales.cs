/*
 * Runs a timed gem-sale pop-up that offers one gem pack as buy-one-get-one and buys it through
 * IabController. Show(int) picks a CurrencyData through gemIndex. Show() then fades and scales the
 * panel in and calls Refresh, which fills the labels and starts the countdown. Update handles
 * Escape and calls RefreshTimer about once per unscaled second. RefreshTimer hides the pop-up when
 * no sale is current, when the current sale is a package, or when the sale's duration since
 * SaleControl.packageStartTime has run out. HideEnd, called by the fade tween, deactivates the
 * panel and the children listed in restoreObjects.
 */
using UnityEngine;
using System.Collections.Generic;
public class MenuGemSales : MenuAbs
{
	public const int MTag = 1011;
	public override int TAG
	{
		get{ return MTag; }
	}
	/// <summary>
	/// Cleared by Show here and by MenuPackageSales.Show; this class only resets it.
	/// </summary>
	public static bool showGem = false;

    /// <summary>
    /// Clamped to 0..3 in Show(int), so it is always a valid position in gemIndex.
    /// </summary>
    private int index;
    #region Define Vars
	public UIPanel panel;
	public TweenUIPanel panelTweener;
	public TweenScale scaleTweener;
	public UISprite iconSprite;
	public UILabel title;
	public UILabel rewardLabel;
	public UILabel price;
	public UILabel priceSprite;
	public UISprite discount;
	public UILabel originPrice;
	public UILabel nowPrice;
	public UILabel timeLabel;
	public UILabel word;
	public GameObject LightObject;
    public UISprite clockSprite;
    public UISprite leftTopSale;
    #endregion

	/// <summary>
	/// Seconds between countdown refreshes driven by Update.
	/// </summary>
	private const float refreshInterval = 1f;
	/// <summary>
	/// 7200 seconds; at or below this remaining time the countdown label turns red.
	/// </summary>
	private const float warningRemain = 3600f * 2;

	/// <summary>
	/// Children switched on by Refresh and switched off again in HideEnd, so each opening starts
	/// from the same hidden state.
	/// </summary>
	private List<GameObject> restoreObjects = new List<GameObject>();

	#region Refresh Methods
	/// <summary>
	/// Needs gemData to be set first by Show(int).
	/// </summary>
	public void Refresh()
	{
		restoreObjects.Clear();
		restoreObjects.Add(timeLabel.gameObject);
		restoreObjects.Add(clockSprite.gameObject);
		restoreObjects.Add(title.gameObject);
		
		//show Right Panel
		price.gameObject.SetActive(false);
		priceSprite.gameObject.SetActive(false);
		discount.spriteName = "discount_5";
		discount.MakePixelPerfect();
		// Shrinks the discount badge to 80% of its pixel-perfect size; this must follow
		// MakePixelPerfect, which resets the scale.
		discount.transform.localScale = new Vector3(discount.transform.localScale.x * 0.8f, discount.transform.localScale.y * 0.8f, 1);
		discount.gameObject.SetActive(true);
		// The original price is shown as twice the real price; for example, a price of 6 shows 12
		// crossed against 6.
		originPrice.text = 2*gemData.price + "元";
		nowPrice.text = gemData.price + "元";
        title.gameObject.SetActive(true);
		clockSprite.gameObject.SetActive(true);
		timeLabel.gameObject.SetActive(true);
		title.text = "宝石促销";
		word.text = "超低折扣！买一送一！只此一次！";
        // Shows the same amount twice as base plus bonus; for example, amount 50 gives "50g", two
        // blank lines, then "+50g".
        rewardLabel.text = gemData.amount + "g" + "\n\n+" + gemData.amount + "g";
		// The sprite number is gemData.index + 1, capped at 6, so indexes 5 and above all use
		// sprite 6.
		iconSprite.spriteName = "menu_gold_" + Mathf.Min(gemData.index + 1, 6);
		iconSprite.MakePixelPerfect();


        leftTopSale.spriteName = "package_duration";
        leftTopSale.MakePixelPerfect();



        // Runs after the icon's MakePixelPerfect so the glow follows the icon's new size.
        LightObject.transform.localScale = GetLightSize(iconSprite);
		// Fills the countdown at once instead of waiting for the first Update tick.
		RefreshTimer();
	}

	/// <summary>
	/// Takes the smaller absolute axis of the icon's scale, divides it by 60 and halves it; for
	/// example, an icon scaled 120x90 gives a uniform 0.75. The other sale menus reuse it.
	/// </summary>
	public static Vector3 GetLightSize(UISprite icon)
	{
		Vector3 s = icon.transform.localScale;
		float ls = Mathf.Min(Mathf.Abs(s.x), Mathf.Abs(s.y));
		ls = ls / 60f * 0.5f;
		return new Vector3(ls, ls, ls);
	}

	/// <summary>
	/// With refreshInterval at 1, the first Update-driven refresh comes half a second after load;
	/// each refresh then resets the counter to 0.
	/// </summary>
	private float timer = 0.5f;//0.5f 初始的时候先刷新一次
	void RefreshTimer()
	{
		// A purchase that sets SaleControl.current to null closes this pop-up on the next tick
		// through this check.
		if(SaleControl.current == null || SaleControl.current.saleType == SaleType.Package){
			Hide();
			return;
		}
		// Elapsed seconds since SaleControl.packageStartTime, the start time that both sale types
		// use.
		float totalSeconds = (float)(NoticeDatas.ApplicationNowTime - SaleControl.packageStartTime).TotalSeconds;
		float timeToNext = SaleControl.current.duration - totalSeconds;
		// Clamped so the label shows zero instead of a negative time; Update keeps calling this
		// until HideEnd disables the component.
		if(timeToNext <= 0){
			timeToNext = 0;
			Hide();
        }
		// The cast truncates; for example, 59.9 seconds shows as 59.
		timeLabel.text = CommonTools.FormatTime((int)timeToNext);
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
		// Escape acts only while menus are touchable, no tutorial is running and this menu is
		// current; an open message box takes the back press first.
		if(Input.GetKeyDown(KeyCode.Escape) && Menu.isTouchable && !Constants.isTutorial && Menu.INSTANCE.currentMenuTag == MTag){
			if(MessageBox.INSTANCE.rootObj.activeSelf){
				MessageBox.INSTANCE.BackClick();
			}else{
				BackClick();
			}
		}
		// Unscaled time keeps the countdown running while Time.timeScale is 0.
		timer += Time.unscaledDeltaTime;
		if(timer >= refreshInterval){
			timer = 0;
			RefreshTimer();
		}
    }
	#endregion




	/// <summary>
	/// Maps the clamped index 0..3 to CurrencyDatas.gemist entries 0, 2, 3 and 6.
	/// </summary>
	public static int[] gemIndex = new int[]{0,2,3,6};

	CurrencyData gemData;


	public void Show(int findex){
		// For example, findex 5 clamps to 3 and selects gemist[6].
		this.index = Mathf.Clamp(findex,0,3);
		gemData = CurrencyDatas.gemist[gemIndex[this.index]];
        Show();
	}

	#region Override State Methods

	public override void Show ()
	{
        base.Show();
        // Input stays blocked while the pop-up opens; both pending-sale flags are cleared so
        // neither sale pop-up is queued again.
        Menu.SetTouchable(false);
		showGem = false;
		MenuPackageSales.showPack = false;
		gameObject.SetActive(true);
		enabled = true;
		// Fades the panel alpha from 0 to 1 over 0.2 s; when it finishes, the tween calls ShowEnd
		// by name on this object.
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


		// Runs after the tweens start, so the content is filled during the opening animation.
		Refresh();
	}
	
	public override void Hide ()
	{		
		// Fading from the current alpha avoids a jump if Hide interrupts the fade-in.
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
        // Tween callbacks are ignored unless this menu is CurrentTag.
        if (CurrentTag != TAG) return;
        if (showEndDelegate!=null) showEndDelegate(this);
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
        
		// The success action is set before Purchase so it is in place when the purchase reports
		// back. Buying the "gold" item with gemData.index clears and saves the sale, and the next
		// RefreshTimer tick then hides the pop-up.
		IabController.saleAmount = 1f;
		IabController.purchaseSuccessAct = ()=>{
			SaleControl.current = null;//将它设为空
            Profile.SetSaleData();
        };
		IabController.Purchase("gold", gemData.index);
		AudioManager.INSTANCE.Play("UI/button2");
	}
}
