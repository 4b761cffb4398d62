using System;

public class SaleType
{
	public const int Gem = 1;
	public const int Package = 2;
}

/// <summary>
/// The current sale and its start time; Profile.SetSaleData saves them and Profile.Load restores them.
/// </summary>
public class SaleControl
{
	public static SaleData current;
	public static DateTime packageStartTime;

	static SaleControl()
	{
		Profile.Load();
	}
}
