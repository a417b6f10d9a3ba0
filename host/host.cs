// The start: does the Unity player's part. It registers the scenes in build order, builds the objects their scripts reference,
// runs the frames and turns the player's typed lines into what a click or a key would do (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static partial class host
{
	public const float frameTime = 1f / 30f;
	public static gameServer server;
	static bool registered;

	// the first time, starts the game server stand-in (unless STEAMPUMPKINS_API points elsewhere) and registers the scenes; then loads the scene
	public static void start(string _scene = "hub")
	{
		if (!registered)
		{
			registered = true;
			if (Environment.GetEnvironmentVariable("STEAMPUMPKINS_API") == null)
			{
				server = gameServer.start(0);
				UnityWebRequest.apiBase = server.baseUrl;
			}
			SceneManager.addScene("hub", hubScene);
			SceneManager.addScene("ingameClickdummy", ingameScene);
			SceneManager.addScene("ammofarm", gardenScene);
			SceneManager.addScene("globeClickdummy", globeScene);
		}
		SceneManager.LoadScene(_scene);
		frames(frameTime);
	}

	public static void stop()
	{
		EngineLoop.quit();
		if (server != null) server.stop();
	}

	// one typed line; the frames run on for a moment after it
	public static void command(string _line)
	{
		string[] p = _line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0) return;
		switch (p[0])
		{
			case "press": press(p[1]); break;
			case "type": type(find(p[1]), p.Length > 2 ? p[2] : string.Empty); break;
			case "key": Input.pressKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true)); break;
			case "mouse": Input.mousePosition = new Vector3(num(p[1]), num(p[2]), 0); break;
			case "click": Input.holdMouse = p.Length > 1; Input.click(); if (p.Length > 1) frames(num(p[1])); Input.holdMouse = false; break;
			case "drag": Input.holdMouse = true; Input.click(); EngineLoop.frame(frameTime); Input.mousePosition = new Vector3(num(p[1]), num(p[2]), 0); EngineLoop.frame(frameTime); Input.holdMouse = false; break;
			case "gui": GUI.press(_line.Trim().Substring(4)); break;
			case "wait": frames(num(p[1])); return;
			case "show": Console.Write(show()); return;
			case "quit": stop(); return;
			default: call(find(p[0]), p[1], p.Length > 2 ? p[2] : null); break;
		}
		frames(0.2f);
	}

	// the frames for _seconds; the server stand-in's clock moves on with each
	static void frames(float _seconds)
	{
		for (float t = 0; t < _seconds - 1e-4f && !EngineLoop.hasQuit; t += frameTime)
		{
			if (server != null) server.offset += TimeSpan.FromSeconds(frameTime);
			EngineLoop.frame(frameTime);
		}
	}

	// a click as the event system sends it: to the pointer click handlers (a Button's onClick only while interactable) of the topmost object
	// of that name that the pointer reaches (active, no canvas group above it, such as a closed menu's, blocks it, and not drawn below a menu cover that blocks), the last made
	static void press(string _name)
	{
		GameObject go = Resources.FindObjectsOfTypeAll<GameObject>().LastOrDefault(g => g.name == _name && g.activeInHierarchy && reached(g.transform));
		if (go == null) find(_name);	// throws for a name no object has; one out of reach takes no click
		else foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData(EventSystem.current));
	}

	static bool reached(Transform _t)
	{
		CanvasGroup group = _t.GetComponent<CanvasGroup>();
		return (group == null || group.blocksRaycasts) && !covered(_t) && (_t.parent == null || reached(_t.parent));
	}

	// drawn before the menu cover while it blocks raycasts: an earlier sibling of the cover
	static bool covered(Transform _t)
	{
		return Object.FindObjectsOfType<menuManager>().Any(m => m.coverScreenCanvas != null && m.coverScreenCanvas.blocksRaycasts
			&& m.coverScreen.transform.parent == _t.parent && _t.GetSiblingIndex() < m.coverScreen.transform.GetSiblingIndex());
	}

	// the text of an InputField, or the value of a Slider as a drag would set it
	static void type(GameObject _go, string _text)
	{
		Slider slider = _go.GetComponent<Slider>();
		if (slider != null) slider.value = num(_text);
		else _go.GetComponent<InputField>().text = _text;
	}

	static float num(string _s) { return float.Parse(_s, CultureInfo.InvariantCulture); }

	// the named game object, active ones first
	public static GameObject find(string _name)
	{
		GameObject[] all = Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.name == _name).ToArray();
		if (all.Length == 0) throw new ArgumentException("no game object " + _name);
		return all.FirstOrDefault(g => g.activeInHierarchy) ?? all[0];
	}

	// what a Button's persistent call does: the method on the object's scripts, its argument given as the inspector would
	static void call(GameObject _go, string _method, string _arg)
	{
		foreach (MonoBehaviour mb in _go.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = mb.GetType().GetMethods().FirstOrDefault(x => x.Name == _method && x.GetParameters().Length == (_arg == null ? 0 : 1))
				?? mb.GetType().GetMethod(_method, new[] { typeof(PointerEventData) });
			if (m == null) continue;
			object arg = null;
			if (_arg == null && m.GetParameters().Length == 1) arg = new PointerEventData(EventSystem.current);
			else if (_arg != null)
			{
				Type t = m.GetParameters()[0].ParameterType;
				if (t == typeof(GameObject)) arg = find(_arg);
				else if (typeof(Component).IsAssignableFrom(t)) arg = find(_arg).GetComponent(t);
				else if (t.IsEnum) arg = Enum.Parse(t, _arg);
				else arg = Convert.ChangeType(_arg, t, CultureInfo.InvariantCulture);
			}
			m.Invoke(mb, arg == null ? null : new[] { arg });
			return;
		}
		throw new ArgumentException("no method " + _method + " on " + _go.name);
	}

	// the open menus and the open top bar (unless a menu holds it) with the texts of the active Text components under them, the badges that are on, and what OnGUI draws
	public static string show()
	{
		string s = string.Empty;
		foreach (Component c in Object.FindObjectsOfType<menu>().Where(x => x.isOpen).Cast<Component>()
			.Concat(Object.FindObjectsOfType<playerStats>().Where(b => b.isOpen && b.transform.parent.GetComponent<menu>() == null)))
		{
			s += "[" + c.name + "]";
			foreach (Text t in c.GetComponentsInChildren<Text>()) if (t.enabled && t.text.Length > 0) s += " " + t.name + "=" + t.text.Replace("\n", "\\n");
			s += "\n";
		}
		string[] badges = Object.FindObjectsOfType<Animator>().Where(a => a.GetBool("activate")).Select(a => a.name).ToArray();
		if (badges.Length > 0) s += "badges: " + string.Join(" ", badges) + "\n";
		if (GUI.labels.Count > 0) s += "gui: " + string.Join(" | ", GUI.labels) + "\n";
		return s;
	}

	static void Main(string[] _args)
	{
		start(_args.Length > 0 ? _args[0] : "hub");
		string line;
		while (!EngineLoop.hasQuit && (line = Console.ReadLine()) != null)
		{
			try { command(line); }
			catch (Exception e) { Console.WriteLine("? " + (e.InnerException ?? e).Message); }
		}
		stop();
	}
}
