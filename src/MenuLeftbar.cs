using UnityEngine;

/// <summary>
/// The offers bar: a button for the current sale while it has time left and one for the featured pack.
/// </summary>
public class MenuLeftbar : MonoBehaviour
{
	public GameObject saleButton;
	public GameObject topPackButton;
	int topPackIndex = -1;

	public void Refresh()
	{
		saleButton.SetActive(SaleControl.current != null
			&& (NoticeDatas.ApplicationNowTime - SaleControl.packageStartTime).TotalSeconds < SaleControl.current.duration);
		topPackIndex = PackageDatas.RandomTopPackage();
		topPackButton.SetActive(topPackIndex >= 0);
	}

	public void SaleClick()
	{
		SaleData sale = SaleControl.current;
		if (sale == null) return;
		int slot = Mathf.Clamp(sale.saleIndex, 0, 3);
		if (sale.saleType == SaleType.Gem)
		{
			Menu.INSTANCE.mGemSales.Show(slot);
		}
		else
		{
			Menu.INSTANCE.mPackageSales.Show(slot);
		}
	}

	public void TopPackClick()
	{
		if (topPackIndex < 0) return;
		Menu.INSTANCE.mWeaponMaster.packageIndex = topPackIndex;
		Menu.INSTANCE.mWeaponMaster.Show();
	}
}
