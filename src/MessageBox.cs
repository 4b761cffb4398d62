using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The message box: a title, two lines and a confirm button. Mode 1 boxes close only by confirming.
/// </summary>
public class MessageBox : MonoBehaviour
{
	public static MessageBox INSTANCE;
	public GameObject rootObj;
	public GameObject closeButton;
	public UILabel titleLabel;
	public UILabel text1Label;
	public UILabel text2Label;
	public UILabel buttonLabel;

	/// <summary>
	/// Title and first line of each id; 179 takes its texts from SetConfirmAdv.
	/// </summary>
	static Dictionary<int, string[]> texts = new Dictionary<int, string[]>
	{
		{100, new string[]{"恭喜获得", string.Empty}},
		{170, new string[]{"提示", "宝石不足！"}},
	};

	System.Action onConfirm;
	int mode;
	/// <summary>
	/// Changes with each box's texts: the setters SetConfirmAdv hands back write only their own box.
	/// </summary>
	int textsKey;

	/// <summary>
	/// A mode 1 box is open: no other box replaces it or writes into its lines until it is confirmed.
	/// </summary>
	bool Held
	{
		get { return rootObj.activeSelf && mode == 1; }
	}

	void Awake()
	{
		INSTANCE = this;
	}

	public void Show(int msgId, int a, int b, int c)
	{
		if (msgId != 179)
		{
			if (Held) return;
			SetTexts(texts[msgId][0], "确定", null, 0);
			text1Label.text = texts[msgId][1];
		}
		rootObj.SetActive(true);
		closeButton.SetActive(mode != 1);
	}

	/// <summary>
	/// 100 shows the reward string readably and grants it.
	/// </summary>
	public void ShowWithMsg(int msgId, int a, int b, int c, string msg)
	{
		if (!Held)
		{
			Show(msgId, a, b, c);
			text2Label.text = CommonTools.ConvertRewardString(msg);
		}
		Profile.GrantReward(msg);
		if (Menu.INSTANCE != null)
		{
			Menu.INSTANCE.mTopbar.RefreshMoney();
		}
	}

	/// <summary>
	/// Readies the confirm box (id 179) and hands back the setters of its two lines.
	/// </summary>
	public void SetConfirmAdv(string title, string button, System.Action onConfirm, out System.Action<string> text1, out System.Action<string> text2, int mode)
	{
		text1 = text2 = s => { };
		if (Held) return;
		SetTexts(title == string.Empty ? "提示" : title, button == string.Empty ? "确定" : button, onConfirm, mode);
		int key = textsKey;
		text1 = s => { if (textsKey == key) text1Label.text = s; };
		text2 = s => { if (textsKey == key) text2Label.text = s; };
	}

	void SetTexts(string title, string button, System.Action onConfirm, int mode)
	{
		textsKey++;
		titleLabel.text = title;
		buttonLabel.text = button;
		text1Label.text = string.Empty;
		text2Label.text = string.Empty;
		this.onConfirm = onConfirm;
		this.mode = mode;
	}

	public bool CanShowAdv(int mode)
	{
		return !rootObj.activeSelf;
	}

	public void ConfirmClick()
	{
		System.Action act = onConfirm;
		onConfirm = null;
		rootObj.SetActive(false);
		AudioManager.INSTANCE.Play("UI/button2");
		if (act != null) act();
	}

	public void CloseClick()
	{
		if (mode == 1) return;
		onConfirm = null;
		rootObj.SetActive(false);
		AudioManager.INSTANCE.Play("UI/button2");
	}

	public void BackClick()
	{
		CloseClick();
	}
}
