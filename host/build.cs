// Scene building: what the scene files of the Unity project would hold, made in code (only what the scripts reference).
using UnityEngine;
using UnityEngine.UI;

public static partial class host
{
	// a game object under _parent
	public static GameObject obj(string _name, Transform _parent = null)
	{
		GameObject go = new GameObject(_name);
		if (_parent != null) go.transform.SetParent(_parent, false);
		return go;
	}

	public static T add<T>(string _name, Transform _parent = null) where T : Component
	{
		return obj(_name, _parent).AddComponent<T>();
	}

	// a UI element: a game object with a RectTransform
	public static GameObject ui(string _name, Transform _parent)
	{
		GameObject go = obj(_name, _parent);
		go.AddComponent<RectTransform>();
		return go;
	}

	public static Text text(string _name, Transform _parent)
	{
		return ui(_name, _parent).AddComponent<Text>();
	}

	public static Button button(string _name, Transform _parent)
	{
		GameObject go = ui(_name, _parent);
		go.AddComponent<Image>();
		return go.AddComponent<Button>();
	}

	// a menu as menuManager opens it: animator, canvas group and a headline
	public static menu newMenu(string _name, Transform _parent, string _headlineKey = "")
	{
		GameObject go = ui(_name, _parent);
		go.AddComponent<Animator>();
		go.AddComponent<CanvasGroup>();
		menu m = go.AddComponent<menu>();
		m.headlineKey = _headlineKey;
		m.txtHeadLine = text("headline", go.transform);
		return m;
	}
}
