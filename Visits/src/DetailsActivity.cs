/*
 * Shows the localized details page, reached from the about page's details link. Every link clicked
 * inside it is handed to an external viewer for that URI and reported as handled.
 */
using Android.App;
using Android.OS;
using Android.Content;
using Android.Net;
using LibAndroid;

namespace Visits
{
	[Activity (Label = "DetailsActivity")]			
	public class DetailsActivity : WebViewActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			Title = GetString (Resource.String.DetailsPageTitle);
			WebView.LoadUrl (string.Format("file:///android_asset/{0}/about/details.html", GetString(Resource.String.assetLanguageCode)));
		}
		
		public override bool HandleUrl (string url)
		{
			StartActivity(new Intent (Intent.ActionView).SetData (global::Android.Net.Uri.Parse (url)));
			return true;
		}	
	}
}
