using System;
using UnityEngine;

/// <summary>
/// The menu scene, built in code as the engine would load it: Menu with its parts, the pop-ups,
/// the message box, sound, loading cover and the real-name controller.
/// </summary>
public static class MenuScene
{
	public static Menu Build()
	{
		GameObject root = new GameObject("Menu");
		root.SetActive(false);
		Menu menu = root.AddComponent<Menu>();
		menu.mGemSales = Popup<MenuGemSales>(root);
		menu.mPackageSales = Popup<MenuPackageSales>(root);
		menu.mNormalPack = Popup<NormalPackSales>(root);
		menu.mWeaponMaster = Popup<WeaponMasterSales>(root);
		menu.mRealName = Popup<MenuRealName>(root);
		menu.mSlot = Popup<MenuSlot>(root, typeof(TweenRotation));
		menu.mSlot.spinners = new SlotSpinner[3];
		for (int i = 0; i < 3; i++)
		{
			menu.mSlot.spinners[i] = Make<SlotSpinner>("spinner" + (i + 1), menu.mSlot.gameObject);
			menu.mSlot.spinners[i].reelIndex = i;
		}
		UIAtlas atlas = Make<UIAtlas>("iconAtlas", menu.mWeaponMaster.gameObject);
		for (int i = 0; i < 27; i++) atlas.spriteList.Add(new UIAtlas.Sprite { name = "menu_package_" + i });
		menu.mWeaponMaster.iconAtlas = new UIAtlas[] { atlas };
		Host.Wire(root);
		menu.mMenuConsume.isConsume = true;
		MessageBox box = Make<MessageBox>("MessageBox", null);
		foreach (UILabel label in box.GetComponentsInChildren(typeof(UILabel), true)) label.transform.parent = box.rootObj.transform;
		box.rootObj.SetActive(false);
		Make<AudioManager>("AudioManager", null);
		Make<FullScreenLoading>("FullScreenLoading", null);
		Make<RealNameController>("RealNameController", null);
		root.SetActive(true);
		return menu;
	}

	/// <summary>A pop-up: hidden, with its panel and tweeners on its own object.</summary>
	static T Popup<T>(GameObject parent, params Type[] more) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.parent = parent.transform;
		go.SetActive(false);
		go.AddComponent<UIPanel>();
		go.AddComponent<TweenUIPanel>();
		go.AddComponent<TweenScale>();
		foreach (Type t in more) go.AddComponent(t);
		T c = go.AddComponent<T>();
		Host.Wire(go);
		return c;
	}

	/// <summary>An object of its own with the component, its references wired.</summary>
	public static T Make<T>(string name, GameObject parent) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(false);
		T c = go.AddComponent<T>();
		Host.Wire(go);
		go.SetActive(true);
		return c;
	}
}
