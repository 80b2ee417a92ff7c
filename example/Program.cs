// The start: plays Unity's part for the game (loads its scenes, runs frames, feeds a phone's input), one command a line on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class Player
{
	float x, y, press_x, press_y;
	bool down;

	/// <summary>Starts the game on scene 0 with its data kept in data_path.</summary>
	public Player(string data_path)
	{
		Engine.Reset(data_path);
		Engine.LoadScene = Scenes.Load;
		Scenes.Load(0);
	}

	void Frame(TouchPhase? phase)
	{
		Input.touches.Clear();
		if (phase != null) Input.touches.Add(new Touch { phase = phase.Value, position = new Vector2(x, UnityEngine.Screen.height - 1 - y) });
		if (phase == TouchPhase.Began) { press_x = x; press_y = y; }
		if (phase == TouchPhase.Ended) { GUI.click = new Vector2(x, y); GUI.press = new Vector2(press_x, press_y); }
		Engine.Frame();
	}

	public void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.quit; i++) Frame(down ? TouchPhase.Stationary : null);
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command line (see the README); returns false once the game has quit.</summary>
	public bool Run(string line)
	{
		int hash = line.IndexOf('#');
		string[] a = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return !Engine.quit;
		switch (a[0])
		{
		case "frames": Frames(int.Parse(a[1])); break;
		case "wait": Frames((int)Math.Round(F(a[1]) * 60)); break;
		case "touch": x = F(a[1]); y = F(a[2]); down = true; Frame(TouchPhase.Began); break;
		case "move": x = F(a[1]); y = F(a[2]); Frame(TouchPhase.Moved); break;
		case "release": down = false; Frame(TouchPhase.Ended); break;
		case "tap": Run("touch " + a[1] + " " + a[2]); Run("release"); break;
		case "tilt":
			Input.acceleration_events.Clear();
			Input.acceleration_events.Add(new AccelerationEvent { acceleration = new Vector3(F(a[1]), F(a[2]), F(a[3])), deltaTime = Time.deltaTime });
			break;
		case "back": Input.back_key = true; Frame(down ? TouchPhase.Stationary : null); break;
		case "alert": AndroidJavaObject.AnswerAlert(a[1]); Frames(1); break;
		case "send":
			GameObject target = GameObject.Find(a[1]);
			if (target) target.SendMessage(a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null);
			else Engine.Print("no object " + a[1]);
			break;
		case "screen": foreach (string s in Screen()) Engine.Print(s); break;
		case "quit": Engine.quit = true; break;
		default: Engine.Print("unknown command: " + a[0]); break;
		}
		return !Engine.quit;
	}

	/// <summary>What the last frame drew, then where each shown object stands (GUI points, origin top left).</summary>
	public static List<string> Screen()
	{
		List<string> lines = new List<string>(GUI.drawn);
		Camera cam = Camera.main;
		if (cam)
			foreach (Renderer r in Engine.SceneObjects().Where(g => g.active).Select(g => g.renderer).Where(r => r && r.enabled))
			{
				Vector3 p = cam.WorldToScreenPoint(r.transform.position);
				if (p.z > 0) lines.Add("object " + r.name + " at " + Math.Round(p.x) + "," + Math.Round(UnityEngine.Screen.height - p.y));
			}
		return lines;
	}

	public static void Main(string[] args)
	{
		string data = args.Length > 1 && args[0] == "--data" ? args[1] : Path.Combine(Path.GetTempPath(), "pet-game");
		Player player = new Player(data);
		player.Frames(1);
		string line;
		while ((line = Console.ReadLine()) != null && player.Run(line)) { }
	}
}
