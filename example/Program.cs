using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the levels, loads "Splash" and runs the game's frames on the engine stand-in,
/// driven by lines on standard input: "NAME VALUE" sets an axis, "NAME" presses a button,
/// "wait SECONDS" runs frames, "type N TEXT" types TEXT into the N-th text field. Prints level
/// loads, what the GUI draws when it changes (labels, the menu's arrow and text fields), and the
/// log, where a script's exception shows as an error and the game goes on.
/// </summary>
public static class Program
{
	static string level = "", gui = "";
	static int logged, frames;

	public static void Main()
	{
		Levels.Register();
		Host.LogExceptions = true;
		Host.LoadLevel("Splash");
		Frame();
		string line;
		while (!Host.Quit && (line = Console.ReadLine()) != null)
		{
			var p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0)
				continue;
			if (p[0] == "wait" && p.Length > 1)
			{
				int n = Math.Max(1, (int)Math.Round(Number(p[1]) * 60));
				for (int i = 0; i < n && !Host.Quit; i++)
					Frame();
				continue;
			}
			if (p[0] == "type" && p.Length > 2)
				Host.Type(int.Parse(p[1]), line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries)[2]);
			else if (p.Length > 1)
				Host.SetAxis(p[0], Number(p[1]));
			else
				Host.Press(p[0]);
			Frame();
		}
		if (Host.Quit)
			Print("[quit]");
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static void Frame()
	{
		Host.Frame();
		frames++;
		for (; logged < Host.Log.Count; logged++)
			Print("[log] " + Host.Log[logged]);
		if (Application.loadedLevelName != level)
			Print("[level] " + (level = Application.loadedLevelName));
		// Labels in draw order, a named texture (the menu's arrow) as [name] where it is drawn.
		var shown = string.Join(" | ", Host.Drawn.Where(d => !(d is Texture t) || t.name != null).Select(d => d is Texture t ? "[" + t.name + "]" : d));
		for (int i = 0; i < Host.Fields.Count; i++)
			shown += " | field " + i + ": " + Host.Fields[i];
		var area = GameObject.Find("AreaText");
		if (area != null && !string.IsNullOrEmpty(area.GetComponent<Text>().text))
			shown += (shown == "" ? "" : " | ") + "text: " + area.GetComponent<Text>().text;
		if (shown != gui)
			Print("[gui] " + ((gui = shown) == "" ? "(nothing)" : shown));
	}

	static void Print(string s)
	{
		Console.WriteLine((frames / 60f).ToString("0.00", CultureInfo.InvariantCulture) + " " + s);
	}
}
