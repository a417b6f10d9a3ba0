// Stand-in for the Unity engine (UnityEngine.SceneManagement): the host registers the scenes in build order, each with an action that builds its objects; loading destroys every object not marked DontDestroyOnLoad, then runs that action. LoadSceneAsync finishes at the start of the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<AsyncOperation> waiting = new List<AsyncOperation>();
		static int active = -1, pending = -1;

		// host side: the next build index gets this scene
		public static void addScene(string _name, Action _build) { scenes.Add(new KeyValuePair<string, Action>(_name, _build)); }

		public static Scene GetActiveScene() { return new Scene { buildIndex = active, name = active < 0 ? "" : scenes[active].Key }; }

		public static AsyncOperation LoadSceneAsync(string _name)
		{
			int _index = indexOf(_name);
			if (_index < 0 || _index >= scenes.Count)
			{
				Debug.LogError("Scene " + _index + " couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			pending = _index;
			AsyncOperation op = new AsyncOperation();
			waiting.Add(op);
			return op;
		}

		// host side: loads at once (the first scene, before the first frame)
		public static void LoadScene(string _name) { LoadScene(indexOf(_name)); }
		public static void LoadScene(int _index)
		{
			EngineLoop.clearScene();
			active = _index;
			EngineLoop.building = true;
			scenes[_index].Value();
			EngineLoop.building = false;
			foreach (MonoBehaviour mb in EngineLoop.behaviours.ToArray())
				if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) EngineLoop.wake(mb);
		}

		static int indexOf(string _name) { return scenes.FindIndex(s => s.Key == _name); }

		internal static void loadPending()
		{
			if (pending < 0) return;
			int index = pending;
			pending = -1;
			LoadScene(index);
			foreach (AsyncOperation op in waiting) op.isDone = true;
			waiting.Clear();
		}
	}
}

// countDown.cs has `using UnityEngine.SocialPlatforms;` and uses nothing from it
namespace UnityEngine.SocialPlatforms { }
