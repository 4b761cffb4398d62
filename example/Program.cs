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
			string error = Do(line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries));
			if (error != null)
			{
				Console.Write(error + "\n> ");
				continue;
			}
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

	/// <summary>Carries out one typed line and lets time pass; says what was wrong with the line instead, or null.</summary>
	static string Do(string[] words)
	{
		string cmd = words.Length > 0 ? words[0] : string.Empty;
		float seconds = 0.5f;
		KeyCode key;
		if (cmd == "key")
		{
			if (words.Length < 2 || !Enum.TryParse(words[1], true, out key)) return "no such key; e.g. key escape";
			Host.Press(key);
		}
		else if (cmd == "click" || cmd == "type")
		{
			if (words.Length < 2) return cmd + " needs the name of an object";
			GameObject go = Find(words[1]);
			if (go == null) return "no active object named " + words[1];
			if (cmd == "click") go.SendMessage(words.Length > 2 ? words[2] : "OnClick");
			else if (go.GetComponent<UILabel>() == null) return words[1] + " has no label to type into";
			else if (words.Length < 3) return "type needs a text, e.g. type idLabel 110101200001010010";
			else go.GetComponent<UILabel>().text = words[2];
		}
		else if (cmd == "wait")
		{
			if (words.Length < 2 || !float.TryParse(words[1], out seconds)) return "wait needs seconds, e.g. wait 40";
		}
		else if (cmd != string.Empty) return "unknown command " + cmd;
		Host.Run(seconds);
		return null;
	}

	/// <summary>The active object of that name, as a click on screen would find it.</summary>
	static GameObject Find(string name)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
	}
}
