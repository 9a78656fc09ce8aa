using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Runs the game in this process as the host does: a fresh data folder, the server stand-in on a
// free port, the statics of the game and the engine set back to their start between runs.
[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<ServerFixture> { }

public class ServerFixture : IDisposable
{
	public readonly string Url;
	readonly Process server;

	public ServerFixture()
	{
		// Port 0 makes the OS pick a free port; the listener is stopped again so the server can
		// bind that port.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		string dll = Path.Combine(AppContext.BaseDirectory, "GameServer.dll");
		server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + port) { RedirectStandardOutput = true, UseShellExecute = false });
		// Blocks until the server writes its first line, so the fixture is not handed out before
		// the server has printed.
		server.StandardOutput.ReadLine();
		Url = "http://127.0.0.1:" + port;
	}

	/// <summary>Posts a form to the server stand-in (/koshien/path) as the game would and returns the answer.</summary>
	public string Post(string path, params string[] fields)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		// Fields are name/value pairs. An odd count throws on the last name, and a repeated name
		// keeps its later value.
		for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
		using HttpClient client = new HttpClient();
		return client.PostAsync(Url + "/koshien/" + path, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
	}

	public void Dispose()
	{
		// Waits for the exit so the process is gone before the test run ends.
		server.Kill();
		server.WaitForExit();
	}
}

public static class TestGame
{
	/// <summary>A new empty data folder, as on a fresh install.</summary>
	public static void NewDataFolder()
	{
		// A new GUID per call, so no run ever sees another run's files.
		string dir = Path.Combine(Path.GetTempPath(), "koshien-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("KOSHIEN_DATA", dir);
		// The prefs and the cached save dictionary are dropped so nothing read from the previous
		// folder carries over.
		PlayerPrefs.Reload();
		typeof(SaveData).GetField("saveDictionary", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>Quits the app: every static of the game and the engine back to its start, the saved files kept.</summary>
	public static void Quit()
	{
		// every static back to its default, then each class constructor run again (reflection's Invoke on a
		// type initializer does nothing once the type is initialised, so it is called from IL);
		// the types and the closed generic bases they use (SingletonMonoBehaviour<AudioManager>)
		List<Type> types = new[] { typeof(Main).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes()
			.SelectMany(t => new[] { t, t.BaseType }).Where(t => t != null && t.Assembly == a && !t.ContainsGenericParameters && !t.IsEnum)).Distinct().ToList();
		// Constants cannot be set and readonly statics refuse SetValue; the class constructors
		// rerun below set those.
		foreach (Type t in types)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral && !f.IsInitOnly))
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		// Runs after every field is cleared, so each constructor starts from defaults as on a
		// fresh start.
		foreach (Type t in types.Where(t => t.TypeInitializer != null)) {
			// Owned by the type with visibility checks skipped, so the private type initializer
			// can be called.
			DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, t, true);
			ILGenerator il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			rerun.Invoke(null, null);
		}
		PlayerPrefs.Reload();
	}

	/// <summary>Starts the game (the "Main" scene) as the host does; server null runs it with no network.</summary>
	public static Shell Start(string server)
	{
		// Clears the previous run's statics before the new server setting is read.
		Quit();
		Environment.SetEnvironmentVariable("KOSHIEN_SERVER", server);
		UnityEngine.Debug.writer = null;
		SceneBuilder.Register();
		SceneManager.LoadScene("Main");
		Shell.Settle();
		return new Shell(TextWriter.Null);
	}

	/// <summary>A new game on a fresh data folder, played through the tutorial to the home screen.</summary>
	public static Shell Home(string server)
	{
		// The folder comes first so the game starts with no save.
		NewDataFolder();
		Shell shell = Start(server);
		shell.TapThrough("EventWindow");
		return shell;
	}

	/// <summary>A new game at the home screen, changed as play would have changed it, its team and points saved, started again.</summary>
	public static Shell Restart(string server, Action change)
	{
		Home(server);
		change();
		// Written and saved before Start, whose Quit clears the statics but keeps the saved files.
		SaveData.SetClass("team", Main._team);
		SaveData.SetClass("point", Main._itemData);
		SaveData.Save();
		return Start(server);
	}

	/// <summary>As Restart, with the first ten players of the team also in the pro team, changed by prepare before it is saved.</summary>
	public static Shell RestartWithProTeam(string server, Action<ProTeam> prepare)
	{
		return Restart(server, () => {
			Main._proTeam.ProPlayers.AddRange(Main._team.Players.Take(10));
			prepare(Main._proTeam);
			// Set inside change, so Restart's single Save writes it along with the team and
			// points.
			SaveData.SetClass("proTeam", Main._proTeam);
		});
	}

	/// <summary>Taps a window's tap_Message until no window of that type is left (at most 100 taps).</summary>
	public static string TapThrough(this Shell shell, string window)
	{
		// The cap stops the loop if a window never closes; the screen is then returned with it
		// still showing.
		for (int i = 0; i < 100 && Engine.AllComponents().Any(c => c.GetType().Name == window && c.gameObject.activeInHierarchy); i++)
			shell.Run(window + ".tap_Message");
		return Shell.Screen();
	}

	/// <summary>Runs the typed lines and returns the screen after the last one.</summary>
	public static string Run(this Shell shell, params string[] lines)
	{
		string screen = Shell.Screen();
		// With no lines, the current screen is returned.
		foreach (string line in lines) screen = shell.Run(line);
		return screen;
	}
}
