/*
 * Launcher splash screen: one second after each resume it starts MainActivity with a fade and
 * finishes itself.
 */
using Android.App;
using Android.OS;
using Java.Lang;
using Android.Content;

namespace Visits
{
	[Activity (MainLauncher = true, NoHistory = true, Theme="@style/Theme.Splash")]			
	public class SplashScreenActivity : Activity, IRunnable
	{
		Handler _handler;
		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			
			SetContentView (Resource.Layout.Splash);
			_handler = new Handler ();
		}
		
		protected override void OnResume ()
		{
			base.OnResume ();
			
			_handler.PostDelayed (this, 1000);
		}

		protected override void OnPause ()
		{
			base.OnPause ();
			
			// Removing the pending callback on pause means leaving the splash within that second
			// never starts MainActivity; the next resume posts it again.
			_handler.RemoveCallbacks (this);
		}

		public void Run ()
		{
			StartActivity (typeof (MainActivity));
			OverridePendingTransition (Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut);
			Finish ();
		}
	}
}
