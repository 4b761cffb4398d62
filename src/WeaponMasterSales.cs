/*
 * Shows one package chosen by the inspector field packageIndex and buys it through IabController,
 * with no countdown. Refresh finds which atlas in iconAtlas holds the package icon and picks one
 * of three price layouts from the package name. It also saves the description, icon and glow
 * placement before replacing them with inspector values. HideEnd restores those saved values,
 * re-enables the corner tag and runs the one-shot hideEndAction. BuyClick closes the pop-up, shows
 * full-screen loading and starts the purchase; the loading screen is hidden again on success.
 */
using UnityEngine;
using System.Collections.Generic;
public class WeaponMasterSales : MenuAbs
{
	public const int MTag = 2105;
	/// <summary>
	/// Searched in order; the first atlas containing the icon sprite is used.
	/// </summary>
	public UIAtlas[] iconAtlas;
	public override int TAG
	{
		get { return MTag; }
	}
	#region Define Vars
	public UIPanel panel;
	public TweenUIPanel panelTweener;
	public TweenScale scaleTweener;
	
	public UISprite leftTopSale;
	public UISprite iconSprite;
	public UILabel title;
	public UILabel reward;
	public UILabel word;
	public UILabel price;
	public UILabel priceSprite;
	public UISprite discount;
	public UILabel originPrice;
	public UILabel nowPrice;
	public UISprite redLine;
	public UISprite arrow;
	public GameObject LightObject;
    #endregion

    #region Word Position Modify
	/// <summary>
	/// Each inspector value below replaces the current one during Refresh, and the paired saved
	/// field holds the old value until HideEnd.
	/// </summary>
	public Vector3 wordPosition = Vector3.zero;
	Vector3 savedWordPosition;

	public Vector3 iconPosition;
	Vector3 savedIconPosition;

	public Vector3 lightPosition;
	Vector3 savedLightPosition;

	public Vector3 lightScale;
	Vector3 savedLightScale;

	int savedLineWidth;
	#endregion

	private List<GameObject> restoreObjects = new List<GameObject>();
	public PackageData data;
	/// <summary>
	/// Position in PackageDatas.alllist, read again on each Show; it is also the index passed to
	/// Purchase.
	/// </summary>
	public int packageIndex = 1;
	/// <summary>
	/// The previous menu tag captured in Show and restored as currentMenuTag in Hide.
	/// </summary>
	int lastPre;
	#region Refresh Methods
	private void Update ()
	{		
		if(Input.GetKeyDown(KeyCode.Escape) && Menu.isTouchable && !Constants.isTutorial && Menu.INSTANCE.currentMenuTag == MTag){
			if(MessageBox.INSTANCE.rootObj.activeSelf){
				MessageBox.INSTANCE.BackClick();
			}else{
				BackClick();
			}
		}
	}
	
	private void Refresh()
	{
		restoreObjects.Clear();
		restoreObjects.Add(title.gameObject);
		
		title.gameObject.SetActive(true);

		// Saves the layout before it is overwritten at the end of this method; HideEnd puts these
		// values back.
		savedWordPosition = word.transform.localPosition;
		savedIconPosition = iconSprite.transform.localPosition;
		savedLightPosition = LightObject.transform.localPosition;
		savedLightScale = LightObject.transform.localScale;
		savedLineWidth = word.lineWidth;

		originPrice.text = data.originPrice + "元";
		nowPrice.text = data.price + "元";

		title.text = data.name;
		word.text = data.descript;
		price.text = data.price + "元";
		string spriteName = "menu_package_" + data.packageIndex;
		UIAtlas spriteAtlas = null;
		// The inner break leaves the sprite loop only, so the check on spriteAtlas is what ends
		// the atlas loop.
		foreach(UIAtlas atlas in iconAtlas){
			foreach(UIAtlas.Sprite sprite in atlas.spriteList){
				if(sprite.name.Equals(spriteName)){
					Debug.Log("Set Atlas " + atlas.name);
					spriteAtlas = atlas;
					break;
				}
			}
			if(spriteAtlas){
				break;
			}
		}
		// If no atlas contains the sprite, the icon keeps its current atlas.
		if(spriteAtlas != null){
			iconSprite.atlas = spriteAtlas;
		}
		iconSprite.spriteName = "menu_package_" + data.packageIndex;
		iconSprite.MakePixelPerfect();
		// Shrinks the icon to 80% of its pixel-perfect size; this must follow MakePixelPerfect.
		iconSprite.transform.localScale = new Vector3(iconSprite.transform.localScale.x * 0.8f, iconSprite.transform.localScale.y * 0.8f, 1);

		reward.text =  CommonTools.ConvertRewardString(data.rewardString);
		// A package with this exact name gets the one-off corner tag and a single price, with no
		// strike-through or discount.
		if(data.name.Equals("1角特惠")){
			leftTopSale.spriteName = "package_once";
			price.gameObject.SetActive(true);
			priceSprite.gameObject.SetActive(true);
			nowPrice.gameObject.SetActive(false);
			redLine.gameObject.SetActive(false);
			originPrice.gameObject.SetActive(false);
			discount.gameObject.SetActive(false);
			arrow.gameObject.SetActive(false);
		}else{
			leftTopSale.spriteName = "package_duration";
			// The badge is prepared here even though the named-package branch below hides it
			// again.
			discount.spriteName = "discount_" + data.discount;
			discount.MakePixelPerfect();
			discount.transform.localScale = new Vector3(discount.transform.localScale.x * 0.8f, discount.transform.localScale.y * 0.8f, 1);
			discount.gameObject.SetActive(true);
			// The listed names keep the duration tag but use the single-price layout.
			if(data.name.Equals("金玉满堂礼包") || data.name.Equals("梦幻金轮礼包") || data.name.Equals("死神礼包") || data.name.Equals("月神礼包") || data.name.Equals("无尽礼包") || data.name.Equals("夏日礼包")){
				price.gameObject.SetActive(true);
				priceSprite.gameObject.SetActive(true);
				nowPrice.gameObject.SetActive(false);
				redLine.gameObject.SetActive(false);
				originPrice.gameObject.SetActive(false);
				discount.gameObject.SetActive(false);
				arrow.gameObject.SetActive(false);
			}else{
				price.gameObject.SetActive(false);
				priceSprite.gameObject.SetActive(false);
				nowPrice.gameObject.SetActive(true);
				redLine.gameObject.SetActive(true);
				originPrice.gameObject.SetActive(true);
				discount.gameObject.SetActive(true);
				arrow.gameObject.SetActive(true);
			}
		}

		// Runs after the branches have picked the corner sprite name.
		leftTopSale.MakePixelPerfect();


		LightObject.transform.localScale = MenuGemSales.GetLightSize(iconSprite);

		// Inspector-set placement for the description, which wraps at a width of 325.
		word.transform.localPosition = wordPosition;
		word.lineWidth = 325;

		iconSprite.transform.localPosition = iconPosition;
		LightObject.transform.localPosition = lightPosition;
		LightObject.transform.localScale = lightScale;

	}
	#endregion
	
	#region AutoHide

	#endregion
	
	#region Override State Methods


    /// <summary>
    /// One-shot callback run and cleared at the end of HideEnd.
    /// </summary>
    public static System.Action hideEndAction;

	public override void Show ()
	{
        base.Show();
		lastPre = Menu.INSTANCE.preMenuTag;
		// The data is re-read on each Show, so changing packageIndex takes effect on the next
		// opening.
		data = PackageDatas.alllist[packageIndex];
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

		// Restoring the tag captured in Show returns control to the menu that was active before
		// this pop-up.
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
		// Turns the corner tag back on for the next opening.
		leftTopSale.gameObject.SetActive(true);
		
		word.transform.localPosition = savedWordPosition;
		word.lineWidth = savedLineWidth;
		
		iconSprite.transform.localPosition = savedIconPosition;
		LightObject.transform.localPosition = savedLightPosition;
		LightObject.transform.localScale = savedLightScale;

        // Runs after the layout is restored, then cleared so it fires once.
        if(hideEndAction != null)
		{
			hideEndAction();
			hideEndAction = null;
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
		// The pop-up closes before the purchase, and full-screen loading covers the screen until
		// the success action hides it.
		Hide();
		FullScreenLoading.Show();
		IabController.purchaseSuccessAct = null;
		IabController.purchaseSuccessAct = ()=>{
			Menu.WeaponPackageBuyed(data);
			FullScreenLoading.Hide();
		};
			
		// Buys the "package" item by the alllist position in packageIndex, with saleAmount 0.
		IabController.saleAmount = 0f;
		IabController.Purchase("package", packageIndex);
	}
}
