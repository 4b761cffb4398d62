using UnityEngine;

public class GunData
{
	public string name;

	public bool isOwned
	{
		get { return PlayerPrefs.GetInt("gun_" + name, 0) == 1; }
		set { PlayerPrefs.SetInt("gun_" + name, value ? 1 : 0); }
	}
}

/// <summary>
/// The guns the game sells or gives, found by name in any case; GetGunData returns null for any other name.
/// </summary>
public class ProfileGunData
{
	static string[] gunNames = new string[]{"AK47", "MP5", "M4", "AUG", "M249", "AWP", "Ghost", "M21", "M60", "UTS15", "P99", "Dragon", "Cakra", "Death", "Elune", "MGL-140", "SELVA"};

	public static GunData GetGunData(string name)
	{
		foreach (string gun in gunNames)
		{
			if (gun.Equals(name, System.StringComparison.OrdinalIgnoreCase))
			{
				return new GunData(){name = gun};
			}
		}
		return null;
	}
}
