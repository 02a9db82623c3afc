/*
 * Two-pane tab used on large screens, pairing CentresListFragment as the index with
 * CentreInfoFragment as the content panel. The list finds that panel by rhs_fragment_frame and
 * pushes the chosen centre into it; the overrides here only add localized titles.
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
using Android.Net;

namespace Visits
{
	public class CentreInfoSplitViewFragment: SplitViewFragment<CentresListFragment, CentreInfoFragment>
	{
		public CentreInfoSplitViewFragment():base()
		{
		}


		public override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle savedInstance)
		{
			// Both titles are assigned before base.OnCreateView runs, so they are in place while
			// the base builds its view.
			this.ContentTitle = GetString(Resource.String.CentreInfo);
			this.IndexTitle = GetString(Resource.String.Centres);
			return base.OnCreateView(inflater, viewGroup, savedInstance);
		}

		public override void OnSaveInstanceState(Bundle bundle)
		{
			base.OnSaveInstanceState(bundle);
		}
	}
}
