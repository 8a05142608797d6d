using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays a texting-and-driving level on the engine stand-in at 30 frames a second,
/// reading commands from standard input and printing the screen as text after each one.
/// </summary>
public static class Program
{
	const float Step = 1f / 30f;
	static int soundsShown;

	public static void Main()
	{
		Host.Reset();
		// A fixed seed, so that a script of commands plays the same every time.
		UnityEngine.Random.InitState(1);
		Host.RegisterScene("Driving", () => Level.Build());
		Application.LoadLevel("Driving");
		Host.Frame(Step);
		Host.Frame(Step);
		Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Repeated spaces are dropped, and a blank line is skipped with no echo and no print.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			Console.WriteLine("> " + string.Join(" ", words));
			try
			{
				if (!Run(words))
				{
					Console.WriteLine("unknown command or name: " + string.Join(" ", words));
					continue;
				}
			}
			catch (Exception e)
			{
				// As Unity would, the host reports a script's error and goes on.
				Console.WriteLine("error in a script: " + e.Message);
			}
			// Reached after a script error too, so the screen shows the state the error left.
			Print();
		}
	}

	static bool Run(string[] words)
	{
		float number = 0;
		// The number is always the last word, read with the invariant culture so 0.5 parses in any
		// locale; a lone word never has one.
		bool hasNumber = words.Length > 1 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		switch (words[0])
		{
			case "wait":
				if (!hasNumber) return false;
				Host.Run(number, Step);
				return true;
			case "click":
				// Find only sees active objects, so an inactive target counts as an unknown name.
				if (words.Length < 2 || GameObject.Find(words[1]) == null) return false;
				if (!Host.Click(GameObject.Find(words[1]))) Console.WriteLine("the click hits nothing");
				return true;
			case "drag":
				if (words.Length < 3 || !hasNumber || GameObject.Find(words[1]) == null) return false;
				Drag(GameObject.Find(words[1]), number);
				return true;
			case "tap":
				List<TouchTarget> buttons = Buttons();
				// The index counts buttons in child order; a fraction is cut, so 2.7 taps button
				// 2.
				if (!hasNumber || number < 0 || number >= buttons.Count) return false;
				if (!Host.Click(buttons[(int)number].gameObject)) Console.WriteLine("button " + number + " is not lit");
				return true;
			case "key":
				if (words.Length < 2) return false;
				Host.SetKey(words[1], true);
				// The key is down for one frame and up for the next.
				Host.Frame(Step);
				Host.SetKey(words[1], false);
				Host.Frame(Step);
				return true;
		}
		return false;
	}

	// The mouse goes down on the object, moves the pixels sideways over a third of a second, and
	// comes up.
	static void Drag(GameObject target, float pixels)
	{
		Vector3 start = new Vector3(Screen.width / 2f, 100, 0);
		Host.SetMousePosition(start);
		if (!Host.Press(target))
		{
			Console.WriteLine("the drag hits nothing");
		}
		// Ten frames of 1/30 s make the third of a second; a drag of 40 moves 4 pixels a frame.
		for (int i = 1; i <= 10; i++)
		{
			Host.SetMousePosition(start + new Vector3(pixels * i / 10f, 0, 0));
			Host.Frame(Step);
		}
		Host.Release();
		Host.Frame(Step);
	}

	static List<TouchTarget> Buttons()
	{
		GameObject phone = GameObject.Find("Phone");
		List<TouchTarget> buttons = new List<TouchTarget>();
		for (int i = 0; phone && i < phone.transform.childCount; i++)
		{
			TouchTarget button = phone.transform.GetChild(i).GetComponent<TouchTarget>();
			if (button)
			{
				buttons.Add(button);
			}
		}
		return buttons;
	}

	static void Print()
	{
		Console.WriteLine("level: " + Application.loadedLevelName);
		GameObject player = GameObject.Find("Player");
		if (player)
		{
			DrivingManager manager = player.GetComponent<DrivingManager>();
			Console.WriteLine("distance: " + manager.TravelDistance.ToString("0.0", CultureInfo.InvariantCulture) + " of " + manager.GoalDistance
				+ ", lane: " + manager.playerXPosition.ToString("0.00", CultureInfo.InvariantCulture) + ", lives: " + manager.Lives);
		}
		GameObject lifeCounter = GameObject.Find("LifeCounter");
		if (lifeCounter)
		{
			Console.WriteLine("dashboard: " + lifeCounter.GetComponent<TextMesh>().text);
		}
		if (GameObject.Find("GameOver"))
		{
			Console.WriteLine("GAME OVER");
		}
		GameObject phone = GameObject.Find("Phone");
		if (phone)
		{
			TextingInterface texting = phone.GetComponent<TextingInterface>();
			Console.WriteLine("phone: " + (texting.IsShowing() ? "shown" : "hidden") + (texting.HasNewMessage() ? ", new message" : ""));
			foreach (string label in Host.Labels)
			{
				Console.WriteLine("  " + (label.Length == 0 ? "(picture)" : label));
			}
			List<TouchTarget> buttons = Buttons();
			// The path runs yellow to red; tapped buttons turn green.
			IEnumerable<int> lit = Enumerable.Range(0, buttons.Count).Where(i => buttons[i].gameObject.activeSelf);
			// Yellow has green 0.92 and red 0, so sorting by green descending lists the path from
			// its start.
			Console.WriteLine("lit buttons: " + string.Join(" ", lit.Where(i => Colour(buttons[i]).r > 0.5f).OrderByDescending(i => Colour(buttons[i]).g))
				+ "; tapped: " + string.Join(" ", lit.Where(i => Colour(buttons[i]).r <= 0.5f)));
		}
		// Only sounds added since the previous print are shown.
		Console.WriteLine("sounds: " + string.Join(", ", Host.Sounds.Skip(soundsShown)));
		soundsShown = Host.Sounds.Count;
		Console.WriteLine();
	}

	static Color Colour(TouchTarget button)
	{
		return button.GetComponent<Renderer>().material.color;
	}
}
