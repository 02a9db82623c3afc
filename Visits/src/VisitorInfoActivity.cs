/*
 * Single-pane host for one visitor info group. It resolves the group named by the "assetName"
 * extra, falling back to the root index when the extra is missing, and lists its children in a
 * VisitorInfoFragment titled with the group's name.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Content;
using Android.Views;
using LibVisits;
using LibCore;

namespace Visits
{
	/// <summary>
	/// Implements the group of visitor info destinations. Used for single pane view only.
	/// </summary>
	[Activity (Label = "Visitor Info")]			
	public class VisitorInfoActivity : Android.Support.V4.App.FragmentActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			
			string assetName = Intent.GetStringExtra ("assetName") ?? "info/index.xml";
			// The asset must resolve to a VisitorInfoGroup; VisitorInfoFragment starts this
			// activity only with group asset names.
			VisitorInfoGroup vig = (VisitorInfoGroup) ContentManager.Instance.GetVisitorInfo (assetName);

			FragmentTransaction ft = this.SupportFragmentManager.BeginTransaction ();
			ft.Replace (Android.Resource.Id.Content, new VisitorInfoFragment (vig));
			ft.Commit ();

			Title = vig.Title; 
		}
	}
}
