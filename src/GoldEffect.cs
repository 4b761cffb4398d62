using UnityEngine;

/// <summary>
/// Shows the gems just spent for a moment.
/// </summary>
public class GoldEffect : MonoBehaviour
{
	const float showTime = 1f;
	public UILabel jewelLabel;
	float timer;

	public void ShowJewel(int count)
	{
		jewelLabel.text = "-" + count;
		jewelLabel.gameObject.SetActive(true);
		timer = showTime;
	}

	void Update()
	{
		if (timer > 0)
		{
			timer -= Time.unscaledDeltaTime;
			if (timer <= 0)
			{
				jewelLabel.gameObject.SetActive(false);
			}
		}
	}
}
