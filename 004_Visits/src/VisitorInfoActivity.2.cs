using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using LibVisits;

namespace Visits
{
	[Activity (Label = "Visitor Info")]			
	public class VisitorInfoActivity : Android.Support.V4.App.FragmentActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// The whole index is used when no asset name is given.
			string assetName = Intent.GetStringExtra("assetName") ?? "info/index.xml";

			// The cast assumes the asset is a group; a topic would throw here.
			var info = (VisitorInfoGroup)ContentManager.Instance.GetVisitorInfo(assetName);

			var trans=SupportFragmentManager.BeginTransaction();
			trans.Add(global::Android.Resource.Id.Content, new VisitorInfoFragment(info));
			trans.Commit();

			this.Title = info.Title;
		}
	}
}
