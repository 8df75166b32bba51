using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Plays the game from typed commands, one a line, in frames of 1/60 s; prints a state line after each.
public static class Program
{
	const float Frame = 1 / 60f;

	public static void Main(string[] args)
	{
		Levels.Register();
		Host.LoadLevel(args.Length > 0 ? int.Parse(args[0]) : 0);
		Console.WriteLine(State());
		string line;
		while (!Host.hasQuit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			try
			{
				Run(words);
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is KeyNotFoundException)
			{
				Console.WriteLine("? " + line.Trim() + ": " + e.Message);
				continue;
			}
			Console.WriteLine(State());
		}
		if (Host.hasQuit)
		{
			Console.WriteLine("the game quit");
		}
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static void Keys(string[] words, int count, bool held)
	{
		for (int i = 1; i <= count; i++)
		{
			Host.SetKey(Enum.Parse<KeyCode>(words[i], true), held);
		}
	}

	static void Run(string[] words)
	{
		switch (words[0])
		{
		case "wait":
			Host.Run(Number(words[1]), Frame);
			break;
		case "hold":
			Keys(words, words.Length - 2, true);
			Host.Run(Number(words[words.Length - 1]), Frame);
			Keys(words, words.Length - 2, false);
			break;
		case "press":
			Keys(words, words.Length - 1, true);
			Host.Frame(Frame);
			Keys(words, words.Length - 1, false);
			Host.Frame(Frame);
			break;
		case "click":
			IE_Menu menu = Object.FindObjectOfType<IE_Menu>();
			if (menu)
			{
				menu.Clicked();
			}
			Host.SetKey(KeyCode.Mouse0, true);
			Host.Frame(Frame);
			Host.SetKey(KeyCode.Mouse0, false);
			Host.Frame(Frame);
			break;
		case "mouse":
			Host.SetMouse(Number(words[1]), Number(words[2]));
			Host.Frame(Frame);
			break;
		case "load":
			Host.LoadLevel(int.Parse(words[1]));
			break;
		default:
			throw new ArgumentException("unknown command");
		}
	}

	static string State()
	{
		var s = new System.Text.StringBuilder();
		s.AppendFormat(CultureInfo.InvariantCulture, "level={0} t={1:0.00}", Application.loadedLevel, Time.time);
		IE_PlayerController player = Object.FindObjectOfType<IE_PlayerController>();
		if (player)
		{
			s.Append(" player=" + player.transform.position + " facing=" + player.transform.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture));
		}
		IE_PlayerHealth health = Object.FindObjectOfType<IE_PlayerHealth>();
		if (health)
		{
			s.AppendFormat(CultureInfo.InvariantCulture, " health={0:0.0}", health.f_CurrentPlayerHealth);
		}
		IE_ManaManager mana = Object.FindObjectOfType<IE_ManaManager>();
		if (mana)
		{
			s.AppendFormat(CultureInfo.InvariantCulture, " mana={0:0.0}", mana.f_CurrentMana);
		}
		IE_PowerManager power = Object.FindObjectOfType<IE_PowerManager>();
		if (power)
		{
			s.AppendFormat(CultureInfo.InvariantCulture, " power={0:0.0}", power.f_CurrentPower);
		}
		IE_HandsController hands = Object.FindObjectOfType<IE_HandsController>();
		if (hands)
		{
			s.Append(" skill=" + (hands._CurrentDeployable ? hands._CurrentDeployable.go_ToOpen.name.Replace(' ', '-') : "none"));
		}
		IE_SkillController skills = Object.FindObjectOfType<IE_SkillController>();
		if (skills)
		{
			s.Append(" skill=" + (skills._CurrentAnimator ? skills._CurrentAnimator.go_SkillObject.name.Replace(' ', '-') : "none"));
		}
		if (Application.loadedLevel >= 2 && Application.loadedLevel <= 3)
		{
			s.Append(" enemies=" + Object.FindObjectsOfType(typeof(IE_Enemy)).Length);
		}
		s.AppendFormat(CultureInfo.InvariantCulture, " timescale={0:0.##}", Time.timeScale);
		var texts = new List<string>();
		foreach (Text text in Object.FindObjectsOfType(typeof(Text)))
		{
			if (text.enabled && text.text != "")
			{
				texts.Add("\"" + text.text + "\"");
			}
		}
		s.Append(" texts=[" + string.Join(", ", texts) + "]");
		return s.ToString();
	}
}
