using UnityEngine;

/// <summary>
/// The main menu. Its Start is the game's start-up.
/// </summary>
public class Menu : MonoBehaviour
{
	public static Menu INSTANCE;
	/// <summary>
	/// Off while a pop-up opens; the pop-up's showEndDelegate turns it back on.
	/// </summary>
	public static bool isTouchable = true;

	public int currentMenuTag;
	public int preMenuTag;

	public MenuTopbar mTopbar;
	public GoldEffect goldEffect;
	public MenuMission mMission;
	public MenuRealName mRealName;
	public MenuChinaAct mMenuRecharge;
	public MenuChinaAct mMenuConsume;
	public MenuGemSales mGemSales;
	public MenuPackageSales mPackageSales;
	public NormalPackSales mNormalPack;
	public WeaponMasterSales mWeaponMaster;
	public MenuSlot mSlot;

	void Awake()
	{
		INSTANCE = this;
	}

	void Start()
	{
		PackageDatas.LoadDatas();
		TimeData.RequestTime();
		RealNameController.canUpdateLogic = true;
		foreach (MenuAbs menu in new MenuAbs[]{mGemSales, mPackageSales, mNormalPack, mWeaponMaster, mRealName, mSlot})
		{
			menu.showEndDelegate = m => SetTouchable(true);
		}
		mTopbar.RefreshMoney();
		mMission.leftbar.Refresh();
		AudioManager.INSTANCE.PlayBG("Bg/menu");
	}

	public static void SetTouchable(bool touchable)
	{
		isTouchable = touchable;
	}

	/// <summary>
	/// The menu's slot-machine button: MenuSlot.Show leaves the menu tags to its opener.
	/// </summary>
	public void SlotClick()
	{
		preMenuTag = currentMenuTag;
		currentMenuTag = MenuSlot.MTag;
		mSlot.Show();
	}

	public void ReverseTag()
	{
		currentMenuTag = preMenuTag;
	}

	/// <summary>
	/// Runs after a weapon package's rewards are granted: its (first) gun becomes the equipped one.
	/// </summary>
	public static void WeaponPackageBuyed(PackageData data)
	{
		if (!string.IsNullOrEmpty(data.gunType))
		{
			PlayerPrefs.SetString("EquippedGun", data.gunType.Split(',')[0]);
		}
		INSTANCE.mTopbar.RefreshMoney();
		INSTANCE.mMission.leftbar.Refresh();
	}
}
