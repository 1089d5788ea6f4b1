// One class: the tests share the stand-in's one world.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	static void Load(string scene)
	{
		// A previous test may have left the game paused, since wins and losses are asserted to set
		// timeScale to 0.
		Time.timeScale = 1;
		Mouse(0);
		Play.Scenes();
		Application.LoadLevel(scene);
	}

	static void Mouse(float x) => Input.mousePosition = new Vector3(x, 0, 0);

	static void Run(float seconds, Func<bool> done = null)
	{
		// Runs seconds * 50 frames, so Run(1) is 50 frames of 0.02 s; done is checked before each
		// frame, and the run stops as soon as it returns true.
		for (int i = 0; i < seconds * 50 && done?.Invoke() != true; i++)
			Application.Frame(0.02f);
	}

	/// <summary>
	/// Uses the first active object with the tag; indexing throws if none is active.
	/// </summary>
	static T Find<T>(string tag) => GameObject.FindGameObjectsWithTag(tag)[0].GetComponent<T>();

	// takes all fruit but one out of play
	static GameObject OneFruit()
	{
		// Deactivated fruit stays in the scene, so FruitInPlay is asked again and Single throws
		// unless exactly one is left.
		foreach (var fruit in Play.FruitInPlay().Skip(1))
			fruit.SetActive(false);
		return Play.FruitInPlay().Single();
	}

	[Fact]
	public void MenuButtonsLoadTheirScenesOrQuit()
	{
		Load("Title");
		foreach (var (button, scene) in new[] { ("nextScene", "Scene1"), ("endlessScene", "EndlessScene"), ("mainMenu", "Title"), ("Anything", "Title") })
		{
			// Setting timeScale to 0 before each button makes the assertion prove that the button
			// restores it to 1.
			Time.timeScale = 0;
			typeof(UIControl).GetMethod(button).Invoke(Play.ui, null);
			Assert.Equal((scene, 1f), (Application.loadedLevelName, Time.timeScale));
		}
		Assert.True(Application.quit);
		// quit is a static flag, so it is cleared for the tests that follow.
		Application.quit = false;
	}

	[Fact]
	public void TimedLevelCountsUpAndIsWonAtEndTime()
	{
		Load("Scene1");
		var player = Find<PlayerObject>("Player");
		Run(1.1f);
		Assert.Equal(("0:01", false), (player.TimerDisplay.text, player.winScreen.enabled));
		Run(player.endTime);
		Assert.Equal((true, 0f, 3), (player.winScreen.enabled, Time.timeScale, player.health));
	}

	[Fact]
	public void FruitRisesAtASpawnSpotThenFliesAtThePlayer()
	{
		Load("Scene1");
		var fruit = OneFruit().transform;
		var body = fruit.GetComponent<Rigidbody>();
		Run(1.5f);
		Assert.Equal((1f, 12.6f, 20f), (Math.Abs(fruit.position.x), fruit.position.y, fruit.position.z));
		Run(40, () => body.velocity.z != 0);
		// An x velocity of the opposite sign to the x position means the fruit moves back toward x
		// = 0 while flying toward the player along -z.
		Assert.True(body.velocity.z < 0 && body.velocity.x * fruit.position.x < 0);
	}

	[Fact]
	public void HandFollowsTheMouseClampedAndHoldsStillWhileSwinging()
	{
		Load("Scene1");
		var animator = Find<Animator>("Mouse");
		var hand = animator.transform;
		Mouse(3);
		Run(1);
		Assert.Equal((3f, 12.6f), ((float)Math.Round(hand.position.x, 2), hand.position.y));
		Input.Click();
		Run(0.3f);
		// The second click and the move to -9 come 0.3 s into the swing; the hand must still be at
		// 3, and once the swing is over it settles at -5 rather than -9.
		Mouse(-9);
		Input.Click();
		Run(0.1f);
		Assert.Equal(3, hand.position.x, 2);
		Run(0.2f);
		Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Base.Idle"));
		Run(1);
		Assert.Equal(-5, hand.position.x, 2);
	}

	[Fact]
	public void SmackedFruitIsKnockedAwayThenTheNextIsSent()
	{
		Load("Scene1");
		var fruit = OneFruit();
		Run(40, () => fruit.GetComponent<Rigidbody>().velocity.y < 0);
		Assert.Equal(0, fruit.GetComponent<FruitObject>().health);
		Run(0.9f);
		Assert.True(fruit.activeInHierarchy);
		// hit again
		fruit.transform.position = Find<HandObject>("Mouse").transform.position;
		Run(0.2f);
		Assert.True(Play.FruitInPlay().Single().transform.position.z > 19);
		Run(1);
		Assert.Single(Play.FruitInPlay());
		Assert.Equal(3, Find<PlayerObject>("Player").health);
	}

	[Fact]
	public void FruitReachingThePlayerCostsAStarAndTheLastLoses()
	{
		Load("Scene1");
		Mouse(5);
		OneFruit();
		var player = Find<PlayerObject>("Player");
		Run(40, () => player.health < 3);
		// Two of three stars remain and timeScale stays 1, so losing one star does not end the
		// game.
		Assert.Equal((2, 1f), (player.Stars.Count(s => s.activeInHierarchy), Time.timeScale));
		Assert.True(Play.FruitInPlay().Single().transform.position.z > 19);
		Run(40, () => player.health == 0);
		Assert.Equal((true, 0f, false), (player.loseScreen.enabled, Time.timeScale, player.Stars.Any(s => s.activeInHierarchy)));
	}

	[Fact]
	public void EndlessModeHasNoWinAndRunsUntilTheStarsAreGone()
	{
		Load("EndlessScene");
		var player = Find<EndlessPlayer>("PlayerEndless");
		Run(31);
		Assert.Equal(("0:30", 1f), (player.TimerDisplay.text, Time.timeScale));
		Mouse(5);
		Run(40, () => player.loseScreen.enabled);
		Assert.Equal((true, 0f, false), (player.loseScreen.enabled, Time.timeScale, player.Stars.Any(s => s.activeInHierarchy)));
	}

	[Fact]
	public void PoolReusesFruitOutOfPlayBeforeCloningUpToItsCap()
	{
		Load("Scene1");
		var fruitBags = Find<FruitBags>("Respawn");
		var bags = fruitBags.ListofBags;
		foreach (var fruit in bags.SelectMany(bag => bag.Skip(1)))
		{
			fruit.GetComponent<FruitObject>().health = 0;
			fruit.SetActive(false);
		}
		// With every other fruit out of play at health 0, one call must bring back a fruit with
		// health 1 without growing the 16-fruit pool; 40 more calls must leave no bag above four.
		fruitBags.GetNextFruit();
		Assert.Equal((16, 1), (bags.Sum(bag => bag.Count), bags.SelectMany(bag => bag).Single(f => f.activeInHierarchy).GetComponent<FruitObject>().health));
		for (int i = 0; i < 40; i++)
			fruitBags.GetNextFruit();
		Assert.Equal(4, bags.Max(bag => bag.Count));
	}

	[Fact]
	public void SavedTimesKeepTheTenBestHighestFirst()
	{
		// Deleting the file first means it holds only the eleven saves below.
		File.Delete("PreviousScores.txt");
		for (int i = 1; i <= 11; i++)
		{
			Load("EndlessScene");
			Run(0.02f);
			Play.endless.time = i;
			Play.save.saveTime(Play.endless);
		}
		// Times 1 to 11 are saved, and the file must list 11 down to 2, so the lowest time, 1, is
		// dropped.
		Assert.Equal(Enumerable.Range(2, 10).Reverse().Select(i => i.ToString()), File.ReadAllLines("PreviousScores.txt"));
	}
}
