/*
 * Activity whose whole content is a WebView, with two subclass hooks: HandleUrl decides whether a
 * navigation is taken over, and FinishedLoading hears when a page ends. A private WebViewClient
 * forwards both callbacks.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace LibAndroid
{
    public class WebViewActivity : Activity
    {
        public WebView WebView { get; private set; }

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate(bundle);
			
			WebView = new WebView(this);
			WebView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			WebView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
			WebView.SetWebViewClient(new WebViewClientImpl(this));

			SetContentView(WebView);
		}
		
		/// <summary>
		/// Returning true stops the WebView from loading the URL itself, and the default lets every
		/// URL load.
		/// </summary>
		public virtual bool HandleUrl(string url)
		{
            return false;
		}
 
		public virtual void FinishedLoading(string url)
		{
		}
		
        private class WebViewClientImpl : WebViewClient
        {
            private WebViewActivity _owner;
			
            public WebViewClientImpl(WebViewActivity owner)
			{
				_owner = owner;
			}
			
			public override bool ShouldOverrideUrlLoading(WebView view, string url)
			{
				// A null URL is always treated as handled, so HandleUrl never sees null.
				return url == null || _owner.HandleUrl(url);
			}
			
			public override void OnPageFinished(WebView view, string url)
			{
			    _owner.FinishedLoading(url);
			}
        }
	}
}
