using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using LibAndroid;
using Android.Content;

namespace Visits
{
	/// <summary>
	/// Tablet tab with the visitor info list as the side panel and the topic as the main pane.
	/// </summary>
	public class VisitorInfoSplitViewFragment : SplitViewFragment
	{
		protected override Fragment Panel
		{
			get { return new VisitorInfoFragment (); }
		}
		
		protected override Fragment Detail
		{
			// Starts empty; the list loads a topic through LoadTopic.
			get { return new VisitorInfoTopicFragment (null); }
		}
	}
}
