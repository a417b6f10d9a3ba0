/*
 * Saves numbered PNG screenshots to a screenshots folder beside the data folder when Print Screen
 * is released. OnGUI only records the key, and the capture happens in the next Update.
 */
using System.IO;
using UnityEngine;

public class screenshots : MonoBehaviour
{
	private int num = -1;
	private string path = string.Empty;
	private bool checkedFolder;
	private bool printPressed;

	[Range(1, 4)]
	public int resolutionFactor = 2;

	private void Start()
	{
		path = Application.dataPath + "/../screenshots";
	}

	private void Update()
	{
		if (printPressed)
		{
			checkFolder();
			// Captures at resolutionFactor times the screen size; #000 pads the number to three
			// digits, so 7 becomes 007.
			Application.CaptureScreenshot(Path.Combine(path, num.ToString("#000") + ".png"), resolutionFactor);
			if (Application.isEditor)
			{
				Debug.Log("Screenshot " + num.ToString("#000") + ".png taken.");
			}
			num++;
			printPressed = false;
		}
	}

	private void OnGUI()
	{
		if (Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.SysReq)
		{
			printPressed = true;
		}
	}

	private void checkFolder()
	{
		if (!checkedFolder)
		{
			try
			{
				Directory.CreateDirectory(path);
				DirectoryInfo folder = new DirectoryInfo(path);
				FileInfo[] files = folder.GetFiles();
				for (int i = 0; i < files.Length; ++i)
				{
					int fileNum;
					// Numbering continues after the highest numeric file name: with 000.png and
					// 007.png present, num becomes 8, and an empty folder starts at 0.
					if (int.TryParse(files[i].Name.Replace(files[i].Extension, string.Empty), out fileNum))
					{
						if (fileNum > num)
						{
							num = fileNum;
						}
					}
				}
				num++;
				checkedFolder = true;
			}
			catch (System.Exception)
			{
			}
		}
	}
}
