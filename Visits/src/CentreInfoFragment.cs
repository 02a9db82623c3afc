/*
 * Shows one centre's bundled HTML page in a web view and turns taps on its links into outside
 * activities. The page is read from the centre's asset file and rewritten in memory: the body is
 * wrapped in a container div, meta elements are removed and phone-like digit runs become tel:
 * links. It is then loaded against the language-specific centres folder so relative paths resolve.
 * The selected centre survives re-creation through its HtmlFile name in the saved state. OnCreate
 * restores the centre before OnViewCreated loads the page.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using LibVisits;
using LibAndroid;
using Android.Net;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Visits
{
	public class CentreInfoFragment : LibAndroid.WebViewFragment
	{
		const string BK_SELECTION="BK_SELECTION";

		CentreInfo _centre;

		/// <summary>
		/// Android re-creates fragments through the parameterless constructor, so the first centre
		/// is a placeholder; OnCreate replaces it when saved state exists.
		/// </summary>
		public CentreInfoFragment() : base()
		{
			_centre = ContentManager.Instance.AllCentres[0];
		}

		public CentreInfoFragment(CentreInfo ci) : base()
		{
			_centre = ci;
		}

		/// <summary>
		/// Can be called before the view exists, because SetupWebView returns early without a
		/// WebView; OnViewCreated then loads the page.
		/// </summary>
		public void SetCentre(CentreInfo ci)
		{
			_centre = ci;
			this.SetupWebView();
		}

        public override void OnCreate(Bundle savedInstance)
        {
            base.OnCreate(savedInstance);

            if (savedInstance != null)
            {
                var selName = savedInstance.GetString(BK_SELECTION);
                // The centre is found again by HtmlFile, which stays the same in every language.
                _centre = ContentManager.Instance.GetCentre(selName);
            }
        }

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstance)
		{
			return base.OnCreateView(inflater, container, savedInstance);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			SetupWebView();
		}

		public override void OnSaveInstanceState(Bundle bundle)
		{
			if (_centre != null)
			{
				bundle.PutString(BK_SELECTION, _centre.HtmlFile);
			}

			base.OnSaveInstanceState(bundle);
		}

		/// <summary>
		/// Both the web view and a centre are needed, so this does nothing until OnViewCreated or
		/// SetCentre finds both.
		/// </summary>
		void SetupWebView()
		{
			if (WebView == null || _centre == null)
				return;

			string doc;

		    using (var reader = new StreamReader(ContentManager.Instance.AssetProvider.OpenStream("centres/" + _centre.HtmlFile)))
		        doc = reader.ReadToEnd();

			// Wrap in <div class='container'>
			doc = doc.Replace("<body>", "<body><div class=\"container\">").Replace("</body>", "</div></body>");

			// Remove <meta...> elements
			var metaRegex = new Regex("<meta.*</meta>", RegexOptions.IgnoreCase);
			// Without single-line mode, '.' stops at line breaks, so each match runs greedily from
			// the first <meta to the last </meta> on one line.
			doc=metaRegex.Replace(doc, string.Empty);

			// Linkify phone numbers
			var phoneRegex = new Regex("[\\ \\(\\)0-9]+(?![^<>]*>)", RegexOptions.IgnoreCase);
			// Any run of digits, spaces and parentheses outside a tag is matched, so years or other
			// numbers of eight or more characters are linked too; shorter runs, counted without
			// their outer spaces, are left alone. For example, "(012) 345 6789" becomes a tel: link.
			doc = phoneRegex.Replace(doc, m => 
				{
					if (m.ToString().Trim().Length < 8)
						return m.ToString();
					// The trimmed number loses its outer spaces, so one space is put back on each
					// side: " 12345678 " becomes " <a href="tel:12345678">12345678</a> ".
					string linkifiedPhoneNumber = String.Format(" <a href=\"tel:{0}\">{1}</a> ", 
                        m.ToString().Trim(), m.ToString().Trim());
					return linkifiedPhoneNumber;
				}
			);


            // Setup WebView
            WebView.LoadDataWithBaseURL(string.Format("file:///android_asset/{0}/centres/", base.GetString(Resource.String.assetLanguageCode)), doc,
                                   "text/html", "UTF-8", null);

			// Only a page hosted inside a splitter has a title bar to update; a page shown on its
			// own skips this.
			var split=SplitViewFragment.GetContainingSplitter(this);
			if (split!=null)
				split.ContentTitle = _centre.Title;

		}

		public override bool HandleUrl(string url)
		{
			if (url.StartsWith ("map://"))
			{
				// The invariant culture keeps a '.' decimal separator in the coordinates whatever
				// the device locale is.
				string geoUri = string.Format(CultureInfo.InvariantCulture, "geo:{0},{1}?z=19&q={0},{1}({2})",
                    _centre.Latitude, _centre.Longitude, _centre.ShortTitle);
				var intent = new Intent (Intent.ActionView, Android.Net.Uri.Parse (geoUri));
				StartActivity (intent);
				return true;
			}

			if (url.EndsWith(".pdf"))
			{
		        // A PDF link is opened through an online document viewer URL, with the original
		        // address appended as its url parameter.
		        url = "https://docs.google.com/a/docs-domain.example/gview?embedded=true&url=" + url;
		    }

			this.StartActivity(new Intent(Intent.ActionView).SetData(Android.Net.Uri.Parse(url)));
			return true;
        }

    }
}
