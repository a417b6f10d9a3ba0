/*
 * Fades the screen to black, loads a scene asynchronously and fades back in, all drawn with IMGUI
 * by one persistent instance. load records the scene and starts a fade over duration seconds. When
 * the fade ends, OnGUI starts the load and shows the loading text and spinning gears until the
 * load is done, then fades in over half of duration. The fade color is kept in a 1x1 texture that
 * is rewritten on each pass and stretched over the screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class loadingScreen : MonoBehaviour
{
	private float duration = 1;

	private int fadeGUIDepth = -1000;

	private GUIStyle loadingStyle, backgroundStyle = new GUIStyle();

	private Texture2D fadeTexture;

	private float currentDuration, currentFadeIn;

	private string sceneName;

	private bool loading;

	private AsyncOperation loadProgress;

	private Vector2 size = Vector2.zero;

	private string loadingText;

	///////////////////////////////////////////////////////////////////////////
	/// properties
	///////////////////////////////////////////////////////////////////////////

	private static loadingScreen m_Instance;

	private static Texture[] cogsTextures;

	/// <summary>
	/// Uses an existing component or creates one on a new object that is kept across scene loads,
	/// so any static access, isLoading included, creates the screen.
	/// </summary>
	private static loadingScreen instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType<loadingScreen>();
				if (m_Instance == null)
				{
					m_Instance = new GameObject("loadingScreen").AddComponent<loadingScreen>();
					DontDestroyOnLoad(m_Instance.gameObject);
				}
			}
			return m_Instance;
		}
	}

	public static bool isLoading
	{
		get
		{
			return instance.loading;
		}
	}

	///////////////////////////////////////////////////////////////////////////
	/// functions
	///////////////////////////////////////////////////////////////////////////

	private void Awake()
	{
		// Only the first instance sets itself up, and the static gear textures are loaded only
		// while they are still null.
		if (m_Instance == null)
		{
			m_Instance = this;
			fadeTexture = new Texture2D(1, 1);
			backgroundStyle.normal.background = fadeTexture;
			loadingText = localization.getLocalizedString("msg_loading", "Loading");
			if (cogsTextures == null)
			{
				cogsTextures = new Texture[3];
				cogsTextures[0] = Resources.Load("loadingscreen/gear00") as Texture;
				cogsTextures[1] = Resources.Load("loadingscreen/gear01") as Texture;
				cogsTextures[2] = Resources.Load("loadingscreen/gear02") as Texture;
			}
		}
	}

	private void OnGUI()
	{
		if (currentDuration > 0)
		{
			// OnGUI runs several times per frame, so time only advances on the Repaint event.
			if (Event.current.type == EventType.Repaint) currentDuration -= Time.deltaTime;
			// Alpha rises from 0 to 1: with duration 1 and 0.25 seconds left, it is 0.75.
			fadeTexture.SetPixel(0, 0, new Color(0, 0, 0, Mathf.Clamp01(1 - currentDuration / duration)));
			fadeTexture.Apply();
			GUI.depth = fadeGUIDepth;
			GUI.Label(new Rect(-5, -5, Screen.width + 10, Screen.height + 10), fadeTexture, backgroundStyle);
			renderScreen();
			if (currentDuration <= 0)
			{
				loadProgress = SceneManager.LoadSceneAsync(sceneName);
			}
		}
		if (currentFadeIn > 0)
		{
			if (Event.current.type == EventType.Repaint) currentFadeIn -= Time.deltaTime;
			fadeTexture.SetPixel(0, 0, new Color(0, 0, 0, Mathf.Clamp01(currentFadeIn / (duration / 2))));
			fadeTexture.Apply();
			GUI.depth = fadeGUIDepth;
			GUI.Label(new Rect(-5, -5, Screen.width + 10, Screen.height + 10), fadeTexture, backgroundStyle);
		}
		if (loadProgress != null)
		{
			// The texture still holds alpha 1 from the end of the fade-out, so the screen stays
			// covered while loading.
			GUI.Label(new Rect(-5, -5, Screen.width + 10, Screen.height + 10), fadeTexture, backgroundStyle);
			renderScreen();
			if (loadProgress.isDone)
			{
				// From here on load is accepted again, even while the fade-in is still running.
				loading = false;
				loadProgress = null;
				currentFadeIn = duration / 2;
			}
		}
	}

	private void renderScreen()
	{
		// Style and size are built on the first draw, inside OnGUI, and measured with three dots
		// so that every dot count fits the rectangle.
		if (size == Vector2.zero)
		{
			loadingStyle = new GUIStyle(GUI.skin.label);
			loadingStyle.fontSize = 28;
			size = loadingStyle.CalcSize(new GUIContent(loadingText + "..."));
		}
		// Adds one dot per quarter of each second: at a Time.time % 1 of 0.6, the text ends with
		// two dots.
		GUI.Label(new Rect(Screen.width - 20 - size.x, Screen.height - 20 - size.y, size.x, size.y), loadingText + (Time.time % 1.0f > 0.25f ? "." : string.Empty) + (Time.time % 1.0f > 0.5f ? "." : string.Empty) + (Time.time % 1.0f > 0.75f ? "." : string.Empty), loadingStyle);

		// Gears scale with screen height relative to 1080, for example 0.667 at 720.
		float scale = Screen.height / 1080.0f;
		float offset = 30.0f;
		Vector2 pos = new Vector2(Screen.width - (offset + cogsTextures[1].width) * scale, offset * scale);
		drawCog(1, pos, scale, 111);
		pos = new Vector2(pos.x - (cogsTextures[0].width - 50) * scale, (offset + cogsTextures[0].height / 2f - 3) * scale);
		drawCog(0, pos, scale, -100);
		pos = new Vector2(pos.x + (cogsTextures[0].width - 38) * scale, pos.y + (cogsTextures[0].height / 2f + 24) * scale);
		drawCog(2, pos, scale, 200);
	}

	private void drawCog(int _index, Vector2 _pos, float _scale, float _speed)
	{
		Matrix4x4 oldMatrix = GUI.matrix;
		// Rotates the GUI matrix around the texture's center by Time.time times _speed degrees;
		// restoring oldMatrix afterwards keeps later GUI calls unrotated.
		GUIUtility.RotateAroundPivot(Time.time * _speed % 360, new Vector2(_pos.x + cogsTextures[_index].width / 2f * _scale, _pos.y + cogsTextures[_index].height / 2f * _scale));
		GUI.DrawTexture(new Rect(_pos.x, _pos.y, cogsTextures[_index].width * _scale, cogsTextures[_index].height * _scale), cogsTextures[_index]);
		GUI.matrix = oldMatrix;
	}

	public static void load(string _sceneName)
	{
		if (!instance.loading)
		{
			instance.fadeTexture.SetPixel(0, 0, new Color(0, 0, 0, 0));
			instance.fadeTexture.Apply();
			instance.currentDuration = instance.duration;
			instance.sceneName = _sceneName;
			instance.loading = true;
		}
	}
}
