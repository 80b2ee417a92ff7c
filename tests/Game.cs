// The test harness: a game run on a fresh phone through the example's scene, and the server stand-in on loopback.
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One run of the game through the example's scene, with what it printed and drew.</summary>
public class Game
{
	public readonly Player player;
	public readonly List<string> printed = new List<string>();
	public readonly string data;

	/// <summary>Starts the game on a fresh phone (or on the one at data) and plays until the pet's scene has started.</summary>
	public Game(string data = null, string device = null)
	{
		this.data = data ?? Directory.CreateTempSubdirectory("pet-test").FullName;
		SystemInfo.deviceUniqueIdentifier = device ?? Guid.NewGuid().ToString("N");
		// A new Game is a new process: the game's statics start over (its initial values are empty lists, or null, 0, false).
		foreach (FieldInfo f in typeof(EltatorControl).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)).Where(f => !f.IsLiteral && !f.IsInitOnly))
		{
			object value = f.GetValue(null);
			if (value is System.Collections.IList list && !list.IsFixedSize) list.Clear();
			else if (value is System.Collections.IDictionary map) map.Clear();
			else f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		}
		Engine.Print = printed.Add;
		player = new Player(this.data);
		player.Frames(3);
	}

	public Game Run(params string[] commands)
	{
		foreach (string c in commands) player.Run(c);
		return this;
	}

	/// <summary>Lines printed from here on.</summary>
	public Mark From() { return new Mark(this, printed.Count); }

	public IEnumerable<string> Screen() { return Player.Screen(); }

	public static EltatorControl Pet { get { return EltatorControl.GetInstance(); } }

	public static ActionType Action { get { return (ActionType)Pet.GetCurAction(); } }
}

public class Mark
{
	readonly Game game;
	readonly int start;

	public Mark(Game game, int start) { this.game = game; this.start = start; }

	public List<string> Lines { get { return game.printed.Skip(start).ToList(); } }

	public bool Has(string line) { return Lines.Contains(line); }
}

/// <summary>The game server stand-in on a free port of 127.0.0.1, reached through http_proxy as the phone reaches its server.</summary>
public sealed class Server : IDisposable
{
	readonly Process process;

	public Server(params string[] settings)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "Game.sln"))) root = Path.GetDirectoryName(root);
		string dll = Directory.GetFiles(Path.Combine(root, "stubs/server/bin"), "Server.dll", SearchOption.AllDirectories).First();
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
		foreach (string a in new[] { dll, "--urls", "http://127.0.0.1:" + port }.Concat(settings)) info.ArgumentList.Add(a);
		process = Process.Start(info);
		using (HttpClient probe_client = new HttpClient())
			for (int i = 0; ; i++)
			{
				try { probe_client.GetAsync("http://127.0.0.1:" + port + "/static/icon.png").Wait(); break; }
				catch when (i < 100) { Thread.Sleep(100); }
			}
		WWW.proxy = "http://127.0.0.1:" + port;
	}

	public void Dispose()
	{
		WWW.proxy = null;
		process.Kill(true);
		process.WaitForExit();
	}
}
