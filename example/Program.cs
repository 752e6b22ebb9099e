/*
 * Reads commands from standard input and runs the game one frame at a time. Main starts the game,
 * then passes each line to Run. Run turns a command into Input state or a direct button
 * invocation, then advances frames through Frames, where each frame is one Engine.Step. Presses
 * set on Input last only for the next step, because Step clears them at its end. Run remembers the
 * active scene's handle from before the command, so it can tell when a load has happened and then
 * report the new scene.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start. It plays Unity's part: registers the scenes, loads the Preloader and runs frames on
/// the commands typed on standard input, one a line, until the input ends or the game quits.
/// </summary>
public static class Program
{
	const string Usage = "Commands: wait SECONDS, click NAME, key escape, down X Y, move X Y, up, swipe X1 Y1 X2 Y2 FRAMES, show";

	public static void Main()
	{
		Console.WriteLine(Usage);
		Start();
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null)
			Run(line);
	}

	/// <summary>Loads scene 0 with the engine reset.</summary>
	public static void Start()
	{
		Engine.Reset();
		Scenes.Register();
		// Scene 0 is the first one Scenes.Register adds. LoadScene only queues the load, so the
		// frame that follows is what builds the scene.
		SceneManager.LoadScene(0);
		Frames(1);
	}

	public static void Run(string line)
	{
		// Repeated spaces give no empty words. A blank line leaves words empty, so FirstOrDefault
		// gives null and the line is ignored.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var scene = SceneManager.GetActiveScene().handle;
		try
		{
			switch (words.FirstOrDefault())
			{
				case null:
					return;
				case "wait":
					// The count is 60 frames a second: wait 1.5 steps 90 frames, and wait 0.01
					// rounds 0.6 up to 1 frame.
					Frames((int)Math.Round(float.Parse(words[1]) * 60));
					break;
				case "click":
					// The first button whose name matches exactly is invoked directly, so the
					// pointer position plays no part.
					var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1]);
					if (button == null)
					{
						Console.WriteLine("No button " + words[1] + " on the screen.");
						return;
					}
					button.onClick.Invoke();
					Frames(1);
					break;
				// Any other word after key falls through to default. A bare key throws
				// IndexOutOfRangeException inside this guard, and the catch below reports it.
				case "key" when words[1] == "escape":
					Input.keyDown = KeyCode.Escape;
					Frames(1);
					break;
				case "down":
					Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
					Input.mouseDown = true;
					Frames(1);
					break;
				case "move":
					Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
					Frames(1);
					break;
				case "up":
					Input.mouseUp = true;
					Frames(1);
					break;
				case "swipe":
					// With fewer than five numbers p is shorter, so p[4] throws and the catch
					// reports it. For example, swipe 0 0 100 50 5 sends down at (0, 0), moves at
					// (20, 10), (40, 20) up to (100, 50), then up: seven frames in all.
					var p = words.Skip(1).Take(5).Select(float.Parse).ToArray();
					Run($"down {p[0]} {p[1]}");
					for (int i = 1; i <= p[4]; i++)
						Run($"move {p[0] + (p[2] - p[0]) * i / p[4]} {p[1] + (p[3] - p[1]) * i / p[4]}");
					Run("up");
					break;
				case "show":
					Show();
					break;
				default:
					Console.WriteLine("Unknown command: " + line + ". " + Usage);
					return;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			Console.WriteLine("Cannot read \"" + line + "\". " + Usage);
		}
		// The handle is new at every load, even when the same scene is reloaded. The early returns
		// above skip this check, but a reported read error still reaches it.
		if (SceneManager.GetActiveScene().handle == scene)
			return;
		// One frame more, so the new scene's scripts have started.
		Frames(1);
		Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
	}

	static void Frames(int count)
	{
		// Stops as soon as a frame sets the quit flag, so the remaining frames of a long wait are
		// not run.
		for (int i = 0; i < count && !Application.quit; i++)
			Engine.Step();
	}

	/// <summary>The screen as text: positions are in screen pixels, as the pointer commands take them.</summary>
	static void Show()
	{
		Console.WriteLine("Scene " + SceneManager.GetActiveScene().name + ", time " + Time.time.ToString("0.00"));
		foreach (var group in UnityEngine.Object.FindObjectsOfType<CanvasGroup>())
			Console.WriteLine("  " + group.name + " alpha " + group.alpha.ToString("0.##"));
		foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
			Console.WriteLine("  " + text.name + ": " + Regex.Replace(text.text, @"\s+", " ").Trim());
		Console.WriteLine("  Buttons: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Button>()
			.Select(b => b.name + (b.GetComponent<Image>().color.a < 1 ? " (dimmed)" : ""))));
		Console.WriteLine("  Playing: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<AudioSource>()
			.Where(s => s.isPlaying).Select(s => s.clip.name + " at volume " + s.volume.ToString("0.##"))));
		var camera = Camera.main;
		if (camera == null)
			return;
		Console.WriteLine("  Camera looks along " + camera.transform.forward);
		foreach (var orb in UnityEngine.Object.FindObjectsOfType<Fruit>())
			Place("Orb " + orb.name, orb, camera);
		// Only instantiated roots end in (Clone), so the effect prefabs and the Glow children of
		// orbs are left out.
		foreach (var effect in UnityEngine.Object.FindObjectsOfType<RandomColor>().Where(r => r.name.EndsWith("(Clone)")))
			Place("Effect " + effect.name + " in " + effect.random, effect, camera);
	}

	/// <summary>Prints where the object is on the screen; nothing when it is off the screen.</summary>
	static void Place(string what, Component component, Camera camera)
	{
		var p = camera.WorldToScreenPoint(component.transform.position);
		// The bounds are inclusive, so a point lying exactly on a screen edge is still printed.
		if (p.x >= 0 && p.x <= Camera.width && p.y >= 0 && p.y <= Camera.height)
			Console.WriteLine($"  {what} at ({p.x:0}, {p.y:0})");
	}
}
