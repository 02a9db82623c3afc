/*
 * Single-pane host for one centre. It looks up the centre named by the "url" extra, which
 * CentresListFragment fills with the centre's HtmlFile, titles the screen with it and shows a
 * CentreInfoFragment as the whole content.
 */
using Android.App;
using LibVisits;
using Android.Support.V4.App;
using Android.OS;

namespace Visits
{
	[Activity (Label = "Centre Info")]			
	public class CentreInfoActivity : Android.Support.V4.App.FragmentActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			string url = Intent.GetStringExtra ("url");
			CentreInfo centre = ContentManager.Instance.GetCentre (url);
			Title = centre.Title;
			
			FragmentTransaction ft = this.SupportFragmentManager.BeginTransaction ();
			ft.Replace (Android.Resource.Id.Content, new CentreInfoFragment (centre));
			ft.Commit ();
		}
	}
}
