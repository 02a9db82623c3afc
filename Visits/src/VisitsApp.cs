/*
 * Application object that builds the ContentManager over an AssetProvider for the resource's
 * language code when the process creates it. On a configuration change the assetLanguageCode
 * string is read again and handed to ContentManager.Instance, so a locale that resolves it
 * differently switches the language code used.
 */
using Android.App;
using Android.Runtime;
using Android.Content;
using LibCore;
using LibVisits;
using Android.Content.Res;

namespace Visits
{
	[Application (Label = "@string/ApplicationName", Icon = "@drawable/icon")]
	class VisitsApp : Application
	{
		ContentManager _contentManager;
		
		public VisitsApp (global::System.IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
		{
			_contentManager = new ContentManager (new AssetProvider (this, GetString (Resource.String.assetLanguageCode)));
		}
		
		public override void OnCreate ()
		{
			base.OnCreate ();
		}
		
		public override void OnConfigurationChanged (Android.Content.Res.Configuration newConfig)
		{
			ContentManager.Instance.LanguageCode = GetString (Resource.String.assetLanguageCode);
		}
	}
}
