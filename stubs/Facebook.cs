// Stand-in for the Facebook SDK (Facebook.Unity): init succeeds, nobody is ever logged in, sharing and invites answer with an error result.
using System;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool _isUnityShown);
	public delegate void FacebookDelegate(IResult _result);

	public interface IResult { }

	class result : IResult { }

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return false; }
		}

		public static void Init(InitDelegate _onInitComplete, HideUnityDelegate _onHideUnity)
		{
			IsInitialized = true;
			_onInitComplete();
		}

		// there is no account to sign in with
		public static void LogInWithPublishPermissions()
		{
		}

		public static void FeedShare(string _toId, Uri _link, string _linkName, string _linkCaption, string _linkDescription, Uri _picture, string _mediaSource, FacebookDelegate _callback)
		{
			_callback(new result());
		}

		public static class Mobile
		{
			public static void AppInvite(Uri _appLinkUrl, Uri _previewImageUrl, FacebookDelegate _callback)
			{
				_callback(new result());
			}
		}
	}
}
