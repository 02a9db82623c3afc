using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using LibAndroid;
using Android.Views.Animations;

namespace Visits
{
	/// <summary>
	/// Tablet tab with the centres list as the side panel and centre details as the main pane.
	/// </summary>
	public class CentreInfoSplitViewFragment : SplitViewFragment
	{
		protected override Fragment Panel
		{
			get { return new CentresListFragment (); }
		}
		
		protected override Fragment Detail
		{
			// Starts with no centre; the list sets one through SetCentre.
			get { return new CentreInfoFragment (null); }
		}
	}
}
