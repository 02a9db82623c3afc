/*
 * Single-pane host for one visitor info topic. It resolves the "assetName" extra set by
 * VisitorInfoFragment, shows the topic in a VisitorInfoTopicFragment and titles the screen with
 * it; unlike VisitorInfoActivity, it has no fallback when the extra is missing.
 */
using Android.App;
using LibAndroid;
using Android.OS;
using Android.Webkit;
using LibCore;
using LibVisits;
using Android.Support.V4.App;

namespace Visits
{
	[Activity (Label = "Visitor Info Topic Activity")]			
	public class VisitorInfoTopicActivity : Android.Support.V4.App.FragmentActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			
			string assetName = Intent.GetStringExtra ("assetName");
			VisitorInfoBase vib = ContentManager.Instance.GetVisitorInfo (assetName);

			FragmentTransaction ft = this.SupportFragmentManager.BeginTransaction ();
			ft.Replace (Android.Resource.Id.Content, new VisitorInfoTopicFragment (vib));
			ft.Commit ();
			
			Title = vib.Title;
		}
	}
}
