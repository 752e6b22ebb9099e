using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as example/ does, with PlayerPrefs in a new temporary file and Random seeded,
/// and plays it with the example's own commands.
/// </summary>
public static class Play
{
	public static void Start(int seed = 1, bool keepSave = false)
	{
		// Setting the path drops what was read, so a kept save is read from its file again.
		PlayerPrefs.path = keepSave ? PlayerPrefs.path : Path.GetTempFileName();
		UnityEngine.Random.InitState(seed);
		AudioManager.instance = null;
		Blade.comboCount = 0;
		PauseScript.isPaused = PauseScript.pausePressed = false;
		Program.Start();
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public static string Do(params string[] commands)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try
		{
			foreach (var command in commands)
				Program.Run(command);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static void ToMenu() => Do("wait 4.5");

	/// <summary>From the start to a running round: logic on, spawners on.</summary>
	public static void ToRound() => Do("wait 4.5", "click OnPlayClick", "wait 2.1");

	public static SaveState Save => SaveManager.Instance.saveState;

	public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

	public static T Find<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);

	public static string Text(string name) => Find<Text>(name)?.text;

	public static Vector3 Screen(Component c) => Camera.main.WorldToScreenPoint(c.transform.position);

	/// <summary>Swipes up each spawn column once, fast: about 1.5 s.</summary>
	public static void SweepColumns()
	{
		foreach (var x in new[] { 280, 424, 640, 856, 1000 })
			Do($"swipe {x} 0 {x} 720 16");
	}

	/// <summary>Waits for three orbs in one column within 400 px of each other, then swipes
	/// through them in one fast stroke.</summary>
	public static void SliceThree()
	{
		for (int frame = 0; frame < 3600; frame++)
		{
			var column = UnityEngine.Object.FindObjectsOfType<Fruit>().Select(Screen).Where(p => p.y > 0 && p.y < 700)
				.GroupBy(p => p.x).FirstOrDefault(g => g.Count() >= 3 && g.Max(p => p.y) - g.Min(p => p.y) < 400);
			if (column != null)
			{
				float from = column.Min(p => p.y) - 60, to = column.Max(p => p.y) + 200;
				Do($"swipe {column.Key} {from} {column.Key} {to} {Math.Ceiling((to - from) / 40)}");
				return;
			}
			Do("wait 0.0167");
		}
	}
}
