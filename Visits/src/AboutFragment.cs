/*
 * Shows the localized about page in a web view dialog and routes its links. A details link opens
 * DetailsActivity, and the about:contact and about:share links compose e-mails from string
 * resources. Any other link goes to whichever app can view that URI. Once a page finishes loading,
 * the app's version name and build date are pushed into it through a script call.
 */
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using LibAndroid;
using Android.Net;
using System.IO;

namespace Visits
{
	public class AboutFragment : LibAndroid.WebViewDialogFragment
	{
		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			base.OnViewCreated (view, savedInstanceState);

			WebView.Settings.JavaScriptEnabled = true;
			// The asset folder is picked by the assetLanguageCode string, so each language has its
			// own copy of about/about.html. JavaScript is enabled first because FinishedLoading
			// drives the page by script.
			WebView.LoadUrl (string.Format("file:///android_asset/{0}/about/about.html", GetString(Resource.String.assetLanguageCode)));
		}
		
		public override bool HandleUrl (string url)
		{
			// Matched by suffix rather than equality, so any path ending in details.html opens the
			// details screen, whatever prefix the page produced.
			if (url.EndsWith ("details.html"))
			{
				StartActivity (new Intent (Activity, typeof (DetailsActivity)));
				return true;
			}
			switch (url)
			{
			case "about:contact":
			{
				Intent intent = new Intent (Intent.ActionSend);
				intent.SetType ("plain/text");
				intent.PutExtra (Intent.ExtraEmail, new[] { GetString (Resource.String.ContactEmailTo) });
				intent.PutExtra (Intent.ExtraSubject, GetString (Resource.String.ContactEmailSubject));
				intent.PutExtra (Intent.ExtraText, GetString (Resource.String.ContactEmailBody));
				StartActivity (intent);
				return true;
			}
			case "about:share":
			{
				Intent intent = new Intent (Intent.ActionSend);
				intent.SetType ("plain/text");
				intent.PutExtra (Intent.ExtraEmail, new[] { GetString (Resource.String.ShareEmailTo) });
				intent.PutExtra (Intent.ExtraSubject, GetString (Resource.String.ShareEmailSubject));
				intent.PutExtra (Intent.ExtraText, GetString (Resource.String.ShareEmailBody));
				StartActivity (intent);
				return true;
			}
			default:
				break;
			}

			// default behaviour, launch url
			StartActivity(new Intent(Intent.ActionView).SetData(global::Android.Net.Uri.Parse (url)));

			return true;
		}

		public override void FinishedLoading (string url)
		{
			string buildDate;

			// Only the first line of builddate.txt is used, trimmed, and the file is read again on
			// every finished load.
			using (StreamReader reader = new StreamReader (Activity.Assets.Open ("builddate.txt")))
				buildDate = reader.ReadLine ().Trim ();

			string version = Activity.PackageManager.GetPackageInfo (Activity.PackageName, 0).VersionName;

			// Doubled braces make string.Format emit literal braces; for version 1.2 and build
			// text d this calls setup('1.2', 'd') inside the loaded page.
			string script = string.Format ("javascript:(function() {{ setup('{0}', '{1}');}})()", version, buildDate);
			WebView.LoadUrl (script);
		}
	}
}
