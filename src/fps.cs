/*
 * Shows a frames-per-second counter in a chosen screen corner using IMGUI. Update blends each
 * frame's unscaled rate into nextFps and, after more than interval seconds, moves it to
 * currentFps, which OnGUI draws as yellow text with a black outline. The corner rectangle comes
 * from updatePos on Start and OnEnable and stays fixed until updatePos is called again.
 */
using UnityEngine;

public class fps : MonoBehaviour
{
	public enum align
	{
		upperLeft,
		upperRight,
		lowerLeft,
		lowerRight
	}
	
	public align alignment = align.upperRight;
	
	[Tooltip("Update interval in seconds (FPS get averaged over that time)")]
	public float interval = 0.5f;

	readonly GUIStyle style = new GUIStyle();

	private float currentFps, nextFps;
	private float updateTimer;
	private Rect pos;

	private void Start()
	{
		style.fontSize = 20;
		style.fontStyle = FontStyle.Bold;
		updatePos();
	}

	private void OnEnable()
	{
		updatePos();
	}

	private void Update()
	{
		if (updateTimer > interval)
		{
			currentFps = nextFps;
			nextFps = 1 / Time.unscaledDeltaTime;
			updateTimer = 0f;
		}
		else
		{
			// Each frame halves the weight of older frames: a nextFps of 60 and a 30 fps frame
			// give 45.
			nextFps = (1 / Time.unscaledDeltaTime + nextFps) / 2f;
			updateTimer += Time.unscaledDeltaTime;
		}
	}

	private void OnGUI()
	{
		drawOutline(pos, currentFps.ToString("#0.00"), style, Color.black, Color.yellow);
	}

	/// <summary>
	/// Draws four outline-colored copies shifted one pixel left, right, up and down, then the fill
	/// color on top at the original spot; Rect is a struct, so the caller's pos is not moved.
	/// </summary>
	private static void drawOutline(Rect _pos, string _text, GUIStyle _style, Color _outColor, Color _inColor)
	{
		_style.normal.textColor = _outColor;
		_pos.x--;
		GUI.Label(_pos, _text, _style);
		_pos.x += 2;
		GUI.Label(_pos, _text, _style);
		_pos.x--;
		_pos.y--;
		GUI.Label(_pos, _text, _style);
		_pos.y += 2;
		GUI.Label(_pos, _text, _style);
		_pos.y--;
		_style.normal.textColor = _inColor;
		GUI.Label(_pos, _text, _style);
	}

	public void updatePos()
	{
		if (alignment == align.upperLeft)
		{
			pos = new Rect(5, 5, 75, 30);
			style.alignment = TextAnchor.UpperLeft;
		}
		else if (alignment == align.upperRight)
		{
			pos = new Rect(Screen.width - 80, 5, 75, 30);
			style.alignment = TextAnchor.UpperRight;
		}
		else if (alignment == align.lowerLeft)
		{
			pos = new Rect(5, Screen.height - 35, 75, 30);
			style.alignment = TextAnchor.LowerLeft;
		}
		else if (alignment == align.lowerRight)
		{
			pos = new Rect(Screen.width - 80, Screen.height - 35, 75, 30);
			style.alignment = TextAnchor.LowerRight;
		}
	}
}
