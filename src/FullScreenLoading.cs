using UnityEngine;

/// <summary>
/// A full-screen cover shown while a purchase is on its way.
/// </summary>
public class FullScreenLoading : MonoBehaviour
{
	public static FullScreenLoading INSTANCE;
	public GameObject rootObj;

	void Awake()
	{
		INSTANCE = this;
		rootObj.SetActive(false);
	}

	public static void Show()
	{
		INSTANCE.rootObj.SetActive(true);
	}

	public static void Hide()
	{
		INSTANCE.rootObj.SetActive(false);
	}
}
