using UnityEngine;

public class Constants
{
	public static bool isTutorial = false;
	/// <summary>
	/// On: sign-in goes through the channel's SDK; off: the game's own MenuRealName.
	/// </summary>
	public static bool hasCustomRealName = false;

	public static void ExitGame()
	{
		Application.Quit();
	}
}
