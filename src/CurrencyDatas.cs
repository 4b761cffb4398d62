using System.Collections.Generic;

public class CurrencyData
{
	public int index;
	public float price;
	public int amount;
}

/// <summary>
/// The gem packs; a pack's index is its position in gemist.
/// </summary>
public class CurrencyDatas
{
	static float[] prices = new float[]{6, 12, 30, 68, 128, 198, 328};
	static int[] amounts = new int[]{60, 130, 330, 760, 1460, 2280, 3800};

	public static List<CurrencyData> gemist = Load();

	static List<CurrencyData> Load()
	{
		List<CurrencyData> list = new List<CurrencyData>();
		for (int i = 0; i < prices.Length; i++)
		{
			list.Add(new CurrencyData(){index = i, price = prices[i], amount = amounts[i]});
		}
		return list;
	}
}
