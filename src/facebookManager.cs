/*
 * Static wrapper around the Facebook SDK. fbInit initialises the SDK once, share posts a feed
 * story with the app link, and invite sends an app invite. Both share and invite ask for a publish
 * login first when the user is not logged in.
 */
using System;
using Facebook.Unity;

public class facebookManager {
   public static string appLink = "https://fb.me/YOUR_APP_LINK_ID";

   public static void fbInit() {
      if (!FB.IsInitialized) {
         FB.Init(setInit, onHideUnity);
      }
   }

   private static void setInit() {
   }

   /// <summary>
   /// Sets the time scale to 0 while the SDK hides the game, which freezes time-based updates, and
   /// back to 1 when the game is shown again.
   /// </summary>
   private static void onHideUnity(bool _isGameShown) {
      if (_isGameShown) {
         UnityEngine.Time.timeScale = 1;
      } else {
         UnityEngine.Time.timeScale = 0;
      }
   }

   public static void share() {

      if (!FB.IsLoggedIn) {
         FB.LogInWithPublishPermissions();
      }

      FB.FeedShare(string.Empty,
                  new Uri(appLink),
                  "Steampumpkins",
                  "Steampumpkins Caption",
                  "Steampumpkins Message",
                  new Uri("http://assets.example/fb/fb_steampumpkins.png"),
                  string.Empty,
                  shareCallback);
   }

   static void shareCallback(IResult _result) {
   }

   /// <summary>
   /// Invite facebook friends with app
   /// </summary>
   public static void invite() {

      // FB.Mobile.AppInvite belongs to the SDK's mobile API.
      if (!FB.IsLoggedIn) {
         FB.LogInWithPublishPermissions();
      }

      FB.Mobile.AppInvite(new Uri(appLink), new Uri("http://assets.example/fb/fb_steampumpkins.png"), inviteCallback);
   }

   private static void inviteCallback(IResult result) {
   }
}
