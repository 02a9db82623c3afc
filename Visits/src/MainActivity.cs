/*
 * Main tabbed screen. Large layouts get three tabs, where list and visitor info are split-view
 * fragments showing index and content side by side; other layouts get four single-pane tabs,
 * adding About. A welcome dialog appears only on the first run, tracked by a shared preference
 * flag. Back presses go first to the IBackButtonListener that registered last.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using LibAndroid;
using Android.Content;
using Android.Runtime;
using Android.Preferences;
using Android.Support.V4.View;

namespace Visits
{
	[Activity (Label = "@string/ApplicationName", Icon = "@drawable/icon")]
	public class MainActivity : FragmentActivity, IBackButtonHost
	{
		Android.Support.V4.App.FragmentTabHost _tabHost;

		IBackButtonListener _backButtonListener;
		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			// Android rejects window features requested after content is set, so the title bar is
			// turned off before SetContentView.
			RequestWindowFeature (WindowFeatures.NoTitle);

			SetContentView(Resource.Layout.Main);
			
			// Initialize the TabHost and add Tabs
			_tabHost = FindViewById<Android.Support.V4.App.FragmentTabHost> (Android.Resource.Id.TabHost);
			// Setup ties the tab host to the support fragment manager and to tab_container, where
			// each tab's fragment is placed; tabs can be added only after this call.
			_tabHost.Setup (this, SupportFragmentManager, Resource.Id.tab_container);
			
			if (AndroidExtensions.IsScreenLayoutLarge (Resources.Configuration))
			{
				_tabHost.AddTab (_tabHost.NewTabSpec ("list")
					.SetIndicator (GetString (Resource.String.ListTabTitle), Resources.GetDrawable (Resource.Drawable.list)),
					Java.Lang.Class.FromType (typeof (CentreInfoSplitViewFragment)),
					bundle);
				
				_tabHost.AddTab (_tabHost.NewTabSpec ("map")
					.SetIndicator (GetString (Resource.String.MapTabTitle), Resources.GetDrawable (Resource.Drawable.map)),
					Java.Lang.Class.FromType (typeof (MapFragment)),
					bundle);
				
				_tabHost.AddTab (_tabHost.NewTabSpec ("info")
					.SetIndicator (GetString (Resource.String.VisitorInfoTabTitle), Resources.GetDrawable (Resource.Drawable.visitorinfo)),
					Java.Lang.Class.FromType (typeof (VisitorInfoSplitViewFragment)),
					bundle);
			}
			else
			{
				_tabHost.AddTab (_tabHost.NewTabSpec ("list")
					.SetIndicator (GetString (Resource.String.ListTabTitle), Resources.GetDrawable (Resource.Drawable.list)),
					Java.Lang.Class.FromType (typeof (CentresListFragment)),
					bundle);
				
				_tabHost.AddTab (_tabHost.NewTabSpec ("map")
					.SetIndicator (GetString (Resource.String.MapTabTitle), Resources.GetDrawable (Resource.Drawable.map)),
					Java.Lang.Class.FromType (typeof (MapFragment)),
					bundle);
				
				_tabHost.AddTab (_tabHost.NewTabSpec ("info")
					.SetIndicator (GetString (Resource.String.VisitorInfoTabTitle), Resources.GetDrawable (Resource.Drawable.visitorinfo)),
					Java.Lang.Class.FromType (typeof (VisitorInfoFragment)),
					bundle);

				_tabHost.AddTab (_tabHost.NewTabSpec ("about")
					.SetIndicator (GetString (Resource.String.AboutTabTitle), Resources.GetDrawable (Resource.Drawable.about)),
					Java.Lang.Class.FromType (typeof (AboutFragment)),
					bundle);
			}
			
			//	show welcome dialog the first time this activity displays
			ISharedPreferences preferences = PreferenceManager.GetDefaultSharedPreferences (this);
			// The flag reads as true when absent, so a fresh install shows the dialog. It is
			// written as false before the dialog is shown, so later launches or recreations skip
			// it.
			if (preferences.GetBoolean ("FirstRun", true))
			{
				ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences (this).Edit ();
				editor.PutBoolean ("FirstRun", false);
				editor.Commit ();
				
				FirstRunDialogFragment dialog = new FirstRunDialogFragment ();
				dialog.Show (SupportFragmentManager, "FirstRun");
			}
		}

		/// <summary>
		/// Holds a single listener: a new call replaces the previous one and null clears it.
		/// </summary>
		public void SetBackButtonListener (IBackButtonListener listener)
		{
			_backButtonListener = listener;
		}
		
		public override void OnBackPressed ()
		{
			// A listener returning true consumes the press; otherwise, or with none registered,
			// the default back handling runs.
			if (_backButtonListener != null && _backButtonListener.OnBackPressed ())
				return;
				
			base.OnBackPressed ();
		} 

		protected override void OnRestoreInstanceState (Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState (savedInstanceState);
		}
	}
}
