/*
 * Two-pane visitor info tab for large screens, pairing VisitorInfoFragment as the index with
 * VisitorInfoTopicFragment as the content panel, which the index fills through rhs_fragment_frame.
 * Only the titles are set here, both before base.OnCreateView builds the view.
 */
using System;
using Android.OS;
using Android.Content;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Locations;
using Android.Widget;
using LibAndroid;
using Android.Webkit;
using Java.Interop;
using Android.Views;
using Android.Graphics;
using Android.Runtime;
using Android.Gms.Common;
using Android.Gms.Maps.Model;
using Android.Gms.Maps;
using Android.Support.V4.App;
using LibVisits;

namespace Visits
{
	public class VisitorInfoSplitViewFragment : SplitViewFragment<VisitorInfoFragment, VisitorInfoTopicFragment>
	{
		public VisitorInfoSplitViewFragment() : base()
		{
		}

		public override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle savedInstance)
		{
			this.IndexTitle = GetString(Resource.String.VisitorInfo);
			this.ContentTitle = "--TODO--";
			
			return base.OnCreateView(inflater, viewGroup, savedInstance);
		}

		public override void OnSaveInstanceState(Bundle bundle)
		{
			base.OnSaveInstanceState(bundle);
		}

	}
}
