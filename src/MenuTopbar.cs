using UnityEngine;

/// <summary>
/// The menu's top bar: the player's gems.
/// </summary>
public class MenuTopbar : MonoBehaviour
{
	public UILabel moneyLabel;

	public void RefreshMoney()
	{
		moneyLabel.text = Profile.Gold.ToString();
	}
}
