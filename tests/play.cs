// Shared by the tests: the host (engine stand-in, scenes and the game server stand-in) runs in this process for the whole run, so the tests run one after another.
using System;
using System.IO;
using System.Net.Http;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class play
{
	/// <summary>
	/// Everything the host prints is collected here, so type can return it.
	/// </summary>
	static readonly StringWriter log = new StringWriter();

	// loads the scene afresh (the first time with an empty PlayerPrefs file and the server started)
	public static void scene(string _name)
	{
		// This runs on the first load only: console output is captured, and PlayerPrefs point to a
		// new temp file so no earlier run's values leak in.
		if (host.server == null)
		{
			Console.SetOut(log);
			PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		}
		host.start(_name);
	}

	// the hub from its start (splash), as a new session; a news scroll that opens is tapped away unless _news
	public static void hub(bool _news = false)
	{
		// doLogin makes the hub start from the splash, as a new session.
		hubDummy.doLogin = true;
		scene("hub");
		type("wait 0.5");
		if (!_news && find<menu>("scr_news").isOpen) type("wait 2", "press scr_news");
	}

	// the typed lines, as the host reads them; returns what was printed meanwhile
	public static string type(params string[] _lines)
	{
		// Only the output printed from here on is returned.
		int from = log.GetStringBuilder().Length;
		foreach (string line in _lines) host.command(line);
		return log.ToString().Substring(from);
	}

	public static T find<T>(string _name) where T : Component { return host.find(_name).GetComponent<T>(); }

	// a route of the game server stand-in's own, to play the second player and the clock
	public static void debug(string _route) { new HttpClient().GetStringAsync(host.server.baseUrl + "debug/" + _route).Wait(); }
}
