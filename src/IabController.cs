using UnityEngine;

/// <summary>
/// In-app purchases: the pay limits of RealNameController first, then the app store.
/// </summary>
public class IabController
{
	public static System.Action purchaseSuccessAct;
	/// <summary>
	/// Extra share of gems on a "gold" buy: 1 gives the amount twice.
	/// </summary>
	public static float saleAmount = 0f;

	/// <summary>
	/// type "gold" buys CurrencyDatas.gemist[index], "package" buys PackageDatas.alllist[index].
	/// </summary>
	public static void Purchase(string type, int index)
	{
		float price = type == "gold" ? CurrencyDatas.gemist[index].price : PackageDatas.GetPackagePrice(index);
		bool paid = false;
		RealNameController.INSTANCE.Buy(type + "_" + index, price, (sku) => {
			if (!AppStore.Pay(sku, price))
			{
				return;
			}
			paid = true;
			if (type == "gold")
			{
				Profile.UpdateGold((int)(CurrencyDatas.gemist[index].amount * (1 + saleAmount)));
			}
			else
			{
				Profile.GrantReward(PackageDatas.GetPackageReward(index));
				PackageDatas.alllist[index].AddBuy();
			}
			MoneyRecords.Recharge(price);
			RealNameController.INSTANCE.AddPay(sku, price);
			if (Menu.INSTANCE != null)
			{
				Menu.INSTANCE.mTopbar.RefreshMoney();
			}
			if (purchaseSuccessAct != null)
			{
				purchaseSuccessAct();
			}
		});
		if (!paid)
		{
			FullScreenLoading.Hide();
		}
	}

	/// <summary>
	/// The query parameters added to the game's server requests.
	/// </summary>
	public static string URLAddString()
	{
		return "&ver=1.0&channel=android";
	}
}
