// Stands in for Android.Webkit; not Android. Pages are read from the assets, never run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Views;
using Stubs.Device;

namespace Android.Webkit
{
	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url)
		{
			return false;
		}

		public virtual void OnPageFinished(WebView view, string url)
		{
		}
	}

	public class WebView : View
	{
		const string AssetPrefix = "file:///android_asset/";

		WebViewClient _client = new WebViewClient();
		string _url, _html;
		readonly List<string> _scripts = new List<string>();

		public WebView(Context context) : base(context)
		{
			Settings = new WebSettings();
		}

		public WebSettings Settings { get; private set; }
		public ScrollbarStyles ScrollBarStyle { get; set; }

		public void SetWebViewClient(WebViewClient client)
		{
			_client = client;
		}

		public void LoadUrl(string url)
		{
			// Android runs a javascript: address inside the page; this stub only records it and
			// prints it.
			if (url.StartsWith("javascript:")) {
				_scripts.Add(url);
				Device.Current.Print("script: " + url);
				return;
			}
			string html = null;
			if (url.StartsWith(AssetPrefix)) {
				try {
					html = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", url.Substring(AssetPrefix.Length)));
				} catch (IOException) {
					html = "<html><head><title>Web page not available</title></head><body>Web page not available: " + url + "</body></html>";
				}
			}
			// An address that is not a packaged asset shows no page here, where Android would
			// fetch it.
			Show(url, html);
		}

		public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
		{
			// The MIME type, encoding and history address are ignored here, unlike Android, which
			// uses them.
			Show(baseUrl, data);
		}

		void Show(string url, string html)
		{
			_url = url;
			_html = html;
			_scripts.Clear();
			MainLooper.Post(() => _client.OnPageFinished(this, url));
		}

		IEnumerable<Match> Links
		{
			get { return _html == null ? Enumerable.Empty<Match>() : Regex.Matches(_html, "<a\\s[^>]*href=\"([^\"]*)\"[^>]*>(.*?)</a>", RegexOptions.Singleline); }
		}

		static string Text(string html)
		{
			html = Regex.Replace(html, "<(head|script|style)\\b.*?</\\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			html = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " "));
			return Regex.Replace(html, "\\s+", " ").Trim();
		}

		/// <summary>
		/// Taps the link whose href is given: its address, resolved against the page's, is offered
		/// to the client and loaded unless the client takes it. Returns false when the page has no
		/// such link.
		/// </summary>
		internal bool TapLink(string href)
		{
			if (!Links.Any(m => WebUtility.HtmlDecode(m.Groups[1].Value) == href))
				return false;
			Uri address;
			var url = Uri.TryCreate(new Uri(_url), href, out address) ? address.OriginalString == href ? href : address.AbsoluteUri : href;
			if (!_client.ShouldOverrideUrlLoading(this, url))
				LoadUrl(url);
			return true;
		}

		internal override void Render(List<string> lines, string indent)
		{
			lines.Add(indent + "web" + Label + ": " + _url);
			if (_html == null)
				return;
			var title = Regex.Match(_html, "<title>(.*?)</title>", RegexOptions.Singleline);
			if (title.Success)
				lines.Add(indent + "  title: " + Text(title.Groups[1].Value));
			lines.Add(indent + "  text: " + Text(Regex.Match(_html, "<body.*</body>|$", RegexOptions.Singleline).Value));
			foreach (var link in Links)
				lines.Add(indent + "  link: " + Text(link.Groups[2].Value) + " -> " + WebUtility.HtmlDecode(link.Groups[1].Value));
			foreach (var script in _scripts)
				lines.Add(indent + "  ran: " + script);
		}
	}
}
