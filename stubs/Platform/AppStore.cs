// Stands in for the app store's payment SDK: it answers unpaid; only a test's own call (AppStore.willPay = true) makes it pay.
using UnityEngine;

public static class AppStore
{
	public static bool willPay = false;

	public static bool Pay(string sku, float price)
	{
		Debug.Log("AppStore " + sku + " " + price + (willPay ? " paid" : " unpaid"));
		return willPay;
	}
}
