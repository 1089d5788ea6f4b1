// The Unity player's part: it builds the scenes in code and turns typed commands into input and frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Play
{
	public static UIControl ui;
	public static SaveTime save;
	public static EndlessPlayer endless;
	static GameObject hand;
	static List<GameObject> stars;
	static Text timer;
	static Canvas win, lose;

	public static void Scenes()
	{
		// ui is replaced on every scene load, so "press" always reaches the current scene's
		// UIControl.
		Application.scenes["Title"] = () => new GameObject("Menu", ui = new UIControl());
		Application.scenes["Scene1"] = () => Level(false);
		Application.scenes["EndlessScene"] = () => Level(true);
	}

	static GameObject Put(string tag, float x, float y, float z, params Component[] components)
	{
		// The name is also the tag, since lookups here go by tag.
		var g = new GameObject(tag, components) { tag = tag };
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	static GameObject Fruit(PlayerObject pl)
	{
		var g = new GameObject("Fruit", new FruitObject { pl = pl, moveForce = 12500, health = 1 }, new Rigidbody(), new CapsuleCollider { height = 1.6f }, new BoxCollider(), new AudioSource());
		// Fruit are made inactive: they are not woken and not counted by FruitInPlay until set
		// active.
		g.SetActive(false);
		return g;
	}

	// fruit flies from the spawn spots past the hand at the player
	static void Level(bool endlessScene)
	{
		Put("MainCamera", 0, 20, 0, new Camera()).transform.forward = new Vector3(0, -1, 0);
		hand = Put("Mouse", 0, 12.6f, 10, new HandObject { tracking = 10, height = 12.6f, minimumX = -5, maximumX = 5 }, new Animator { length = 0.5f }, new Collider { radius = 1.5f });
		stars = Enumerable.Range(0, 3).Select(i => new GameObject("Star")).ToList();
		new GameObject("Screens", timer = new Text { text = "0:00" }, win = new Canvas { enabled = false }, lose = new Canvas { enabled = false }, ui = new UIControl());
		// Fruit are handed pl in both scenes, so the endless body carries it too, disabled so it
		// gets no Start or Update.
		var pl = new PlayerObject { health = 3, Stars = stars, TimerDisplay = timer, winScreen = win, loseScreen = lose, endTime = 30, enabled = !endlessScene };
		endless = new EndlessPlayer { health = 3, Stars = stars, TimerDisplay = timer, loseScreen = lose };
		Component[] body = { new Collider { radius = 4.5f }, pl, endless };
		// The timed body takes the collider and PlayerObject; the endless one also takes
		// EndlessPlayer.
		Put(endlessScene ? "PlayerEndless" : "Player", 0, 8, 0, body.Take(endlessScene ? 3 : 2).ToArray());
		if (endlessScene)
			new GameObject("Save", save = new SaveTime());
		foreach (var x in new[] { -1f, 1f })
			Put("Respawn", x, 0, 20, new FruitBags { bagSize = 2, Straw = Fruit(pl), Apple = Fruit(pl), Orange = Fruit(pl), Grape = Fruit(pl), Banana = Fruit(pl), Peach = Fruit(pl), Pear = Fruit(pl), Water = Fruit(pl) });
	}

	public static GameObject[] FruitInPlay() => GameObject.all.Where(g => g.activeInHierarchy && g.GetComponent<FruitObject>() != null).ToArray();

	/// <summary>
	/// The title screen shows only its name.
	/// </summary>
	static string Screen() => Application.loadedLevelName + (Application.loadedLevelName == "Title" ? "" : $" time {timer.text} stars {stars.Count(s => s.activeInHierarchy)} fruit {FruitInPlay().Length}"
		+ (win.enabled ? " WIN" : "") + (lose.enabled ? " LOSE" : "") + $" hand {hand.transform.position.x:0.0}");

	public static void Main()
	{
		Scenes();
		Application.LoadLevel("Title");
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null)
		{
			var words = line.Split(' ');
			if (words[0] == "mouse")
				Input.mousePosition = new Vector3(float.Parse(words[1]), 0, 0);
			if (words[0] == "click")
				Input.Click();
			// "wait 1.5" runs 75 frames of 0.02 s.
			for (int i = 0; words[0] == "wait" && i < float.Parse(words[1]) * 50; i++)
				Application.Frame(0.02f);
			// Anywhere else "press saveTime" goes to UIControl like any button name; a name with
			// no such method does nothing.
			if (words[0] == "press" && words[1] == "saveTime" && Application.loadedLevelName == "EndlessScene" && lose.enabled)
				save.saveTime(endless);
			else if (words[0] == "press")
				typeof(UIControl).GetMethod(words[1])?.Invoke(ui, null);
			// After a quit no screen line is printed.
			if (!Application.quit)
				Console.WriteLine(Screen());
		}
	}
}
