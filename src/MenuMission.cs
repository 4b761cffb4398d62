using UnityEngine;

/// <summary>
/// The menu's mission page, holding the offers bar.
/// </summary>
public class MenuMission : MonoBehaviour
{
	public MenuLeftbar leftbar;
}
