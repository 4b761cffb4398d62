using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: builds a scene in code, runs the engine stand-in's frame loop and takes the
/// player's input as typed lines.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		GameServer.Start(WebURLUtil.MAIN_SERVER);
		if (args.Length > 0 && args[0] == "battle") BattleScene.Build();
		else MenuScene.Build();
		// The engine stand-in prints the log as it is written; after each line the active labels and sprites follow.
		Console.WriteLine("Commands: key escape | click <object> [method] | type <object> <text> | wait <seconds> | quit");
		Host.Run(1f);
		string line = string.Empty;
		do
		{
			string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			string cmd = words.Length > 0 ? words[0] : string.Empty;
			if (cmd == "key") Host.Press(Enum.Parse<KeyCode>(words[1], true));
			else if (cmd == "click") Find(words[1])?.SendMessage(words.Length > 2 ? words[2] : "OnClick");
			else if (cmd == "type") Find(words[1]).GetComponent<UILabel>().text = words[2];
			Host.Run(cmd == "wait" ? float.Parse(words[1]) : 0.5f);
			foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>())
				if (!string.IsNullOrEmpty(label.text) && Visible(label)) Console.WriteLine("[" + label.name + "] " + label.text.Replace("\n", " / "));
			foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType(typeof(UISprite)).Cast<UISprite>())
				if (!string.IsNullOrEmpty(sprite.spriteName) && Visible(sprite)) Console.WriteLine("<" + sprite.transform.parent.name + "> " + sprite.spriteName);
			Console.Write("> ");
		}
		while ((line = Console.ReadLine()) != null && line != "quit" && !Application.isQuitRequested);
		GameServer.Stop();
	}

	/// <summary>Not under a panel faded out to nothing.</summary>
	static bool Visible(Component widget)
	{
		for (Transform t = widget.transform; t != null; t = t.parent)
			if (t.GetComponent<UIPanel>() != null && t.GetComponent<UIPanel>().alpha <= 0) return false;
		return true;
	}

	/// <summary>The active object of that name, as a click on screen would find it.</summary>
	static GameObject Find(string name)
	{
		GameObject go = UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
		if (go == null) Console.WriteLine("no active object named " + name);
		return go;
	}
}
