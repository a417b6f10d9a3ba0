// Stand-in for the AdColony ad service: configuring works, but no rewarded (V4VC) video is ever available.
public static class AdColony
{
	public delegate void VideoFinishedDelegate(bool _adWasShown);
	public delegate void V4VCResultDelegate(bool _success, string _name, int _amount);

	public static VideoFinishedDelegate OnVideoFinished;
	public static V4VCResultDelegate OnV4VCResult;

	public static void SetCustomID(string _customID)
	{
	}

	public static void Configure(string _appVersion, string _appID, params string[] _zoneIDs)
	{
	}

	public static bool IsV4VCAvailable(string _zoneID)
	{
		return false;
	}

	// never reached while no video is available; answers as a video that was not shown
	public static void ShowV4VC(bool _popup, string _zoneID)
	{
		OnVideoFinished(false);
	}
}
