/*
 * Support-library fragment whose view is a full-size WebView built in OnCreateView. WebView is
 * null before that call and replaced on each later call. A protected WebViewClient sends URL
 * navigations to HandleUrl and page completion to FinishedLoading.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace LibAndroid
{
    public class WebViewFragment : Fragment
    {
        public WebView WebView { get; private set; }
		
        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstance)
		{
			WebView = new WebView(inflater.Context);
			WebView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			WebView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
			// The client holds a reference to this fragment, so its callbacks reach any overrides.
			WebView.SetWebViewClient(new WebViewClientImpl(this));

			return WebView;
		}
		
		/// <summary>
		/// Override and return true to keep the WebView from loading the URL, since the default of
		/// false loads everything.
		/// </summary>
		public virtual bool HandleUrl(string url)
		{
            return false;
		}
 
		public virtual void FinishedLoading(string url)
		{
		}
		
        protected class WebViewClientImpl : WebViewClient
        {
            private WebViewFragment _owner;
			
            public WebViewClientImpl(WebViewFragment owner)
			{
				_owner = owner;
			}
			
			public override bool ShouldOverrideUrlLoading(WebView view, string url)
			{
				return url == null || _owner.HandleUrl(url);
			}
			
			public override void OnPageFinished(WebView view, string url)
			{
			    _owner.FinishedLoading(url);
			}
        }
	}
}
