using UnityEngine;

/// <summary>
/// Base of the menus and pop-ups. Show makes the menu current; the tween callbacks check CurrentTag.
/// </summary>
public abstract class MenuAbs : MonoBehaviour
{
	public const float PanelShowDu = 0.2f;
	/// <summary>
	/// The tag of the menu shown last. Menu.ReverseTag leaves it, so HideEnd still runs after Hide.
	/// </summary>
	public static int CurrentTag;
	public System.Action<MenuAbs> showEndDelegate;

	public abstract int TAG { get; }

	public virtual void Show()
	{
		Menu.INSTANCE.preMenuTag = Menu.INSTANCE.currentMenuTag;
		Menu.INSTANCE.currentMenuTag = TAG;
		CurrentTag = TAG;
	}

	public virtual void Hide()
	{
	}

	public virtual void BackClick()
	{
		Hide();
	}
}
