/*
 * Hosts an index fragment on the left and a content fragment on the right as child fragments. It
 * also lets those children find their host to set the two title bars. A static table maps each
 * splitter's child fragment manager to the splitter from OnCreate to OnDestroy. A child looks
 * itself up through its own FragmentManager, which is that child manager. In layouts with a pop-up
 * side panel, a button opens the panel and the back button closes it. This works through the
 * activity, which must implement IBackButtonHost. The generic subclass supplies the two children
 * by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Net;
using Android.Support.V4.App;

namespace Visits
{
	/// <summary>
	/// Return true when the back press was used, false when the host should handle it.
	/// </summary>
	public interface IBackButtonListener
	{
		bool OnBackPressed();
	}
	
	public interface IBackButtonHost 
	{
		void SetBackButtonListener(IBackButtonListener listener);
	}

	public abstract class SplitViewFragment : Android.Support.V4.App.Fragment, IBackButtonListener
	{
		/// <summary>
		/// Dictionary.Add throws on a repeated key, so a manager can be registered again only after
		/// OnDestroy has removed it.
		/// </summary>
		protected static Dictionary<Android.Support.V4.App.FragmentManager, SplitViewFragment> _map=new Dictionary<Android.Support.V4.App.FragmentManager, SplitViewFragment>();

		string _contentTitle;
		string _indexTitle;

		public string ContentTitle
		{
			get { return _contentTitle; }
			set { _contentTitle=value; UpdateContentTitle(); }
		}

		public string IndexTitle
		{
			get { return _indexTitle; }
			set { _indexTitle=value; UpdateIndexTitle(); }
		}

		public SplitViewFragment()
		{

		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Store this on the map
			_map.Add(ChildFragmentManager, this);

			// With saved state, the fragment manager restores the children itself; adding them
			// again would create duplicates.
			if (savedInstanceState==null)
			{
				Android.Support.V4.App.Fragment index=OnCreateIndexFragment();
				Android.Support.V4.App.Fragment content=OnCreateContentFragment();

				var trans=ChildFragmentManager.BeginTransaction();
				trans.Add(Resource.Id.lhs_fragment_frame, index);
				trans.Add(Resource.Id.rhs_fragment_frame, content);
				trans.Commit();
			}
		}

		public override void OnDestroy()
		{
			// Remove from map
			_map.Remove(ChildFragmentManager);

			base.OnDestroy();
		}

		public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle savedInstance)
		{
			var view = inflater.Inflate(Resource.Layout.SplitViewFragment, viewGroup, false);

			view.FindViewById<Button>(Resource.Id.about_button).Click += (object sender, EventArgs e)=>
			{ 
				AboutFragment about = new AboutFragment();
				about.Show(this.FragmentManager, "dialog");

			};
			var button=view.FindViewById<Button>(Resource.Id.show_side_panel_button);

			// The side-panel button exists only in layouts with a pop-up panel, so its absence is
			// allowed.
			if (button!=null)
			{
				button.Click+=(object s, EventArgs e)=>
				{
					View.FindViewById(Resource.Id.lhs_popup_panel).Visibility = ViewStates.Visible;
				};
			}

			return view;
		}

		/// <summary>
		/// Titles set before the view existed were only stored, so they are pushed to the views
		/// here.
		/// </summary>
		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			UpdateContentTitle();
			UpdateIndexTitle();
			base.OnViewCreated(view, savedInstanceState);
		}

		/// <summary>
		/// Returns null for a fragment that is not a direct child of a live splitter.
		/// </summary>
		public static SplitViewFragment GetContainingSplitter(Android.Support.V4.App.Fragment fragment)
		{
			SplitViewFragment split;
			if (_map.TryGetValue(fragment.FragmentManager, out split))
				return split;
			else
				return null;
		}

		protected abstract Android.Support.V4.App.Fragment OnCreateIndexFragment();
		protected abstract Android.Support.V4.App.Fragment OnCreateContentFragment();

		/// <summary>
		/// The listener is set only while resumed, so a paused splitter never takes back presses;
		/// the cast fails if the activity does not implement IBackButtonHost.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume ();
			((IBackButtonHost)Activity).SetBackButtonListener (this);
		}

		public override void OnPause()
		{
			base.OnPause ();
			((IBackButtonHost)Activity).SetBackButtonListener (null);
		}

		/// <summary>
		/// Returns true only when a visible pop-up panel was hidden, so a back press with no panel,
		/// or with the panel already gone, falls through to the host.
		/// </summary>
		public bool HideSidePanel()
		{
			if (View.FindViewById(Resource.Id.lhs_popup_panel)!=null)
			{
				View panel=View.FindViewById(Resource.Id.lhs_popup_panel);
				if (panel.Visibility == ViewStates.Visible)
				{
					panel.Visibility = ViewStates.Gone;
					return true;
				}
			}
			return false;
		}

		void UpdateContentTitle()
		{
			if (View!=null)
				View.FindViewById<TextView>(Resource.Id.rhs_title).Text = _contentTitle;
		}

		void UpdateIndexTitle()
		{
			if (View!=null)
			{ 
				View.FindViewById<TextView>(Resource.Id.lhs_title).Text = _indexTitle;

				var button=View.FindViewById<Button>(Resource.Id.show_side_panel_button);
				if (button!=null)
				{
					button.Text = _indexTitle;
				}
			}
		}


		public override void OnDestroyView()
		{
			base.OnDestroyView();
		}

		public override void OnSaveInstanceState(Bundle bundle)
		{
			base.OnSaveInstanceState(bundle);
		}

		public bool OnBackPressed()
		{
			return HideSidePanel();
		}

	}

	/// <summary>
	/// Both children are built with new(), so each type needs a public parameterless constructor.
	/// </summary>
	public class SplitViewFragment<TFragmentLeft, TFragmentRight> : SplitViewFragment
		where TFragmentLeft : Android.Support.V4.App.Fragment, new()
		where TFragmentRight : Android.Support.V4.App.Fragment, new()
	{
		public SplitViewFragment()
		{
		}

		protected override Android.Support.V4.App.Fragment OnCreateIndexFragment()
		{
			return new TFragmentLeft();
		}

		protected override Android.Support.V4.App.Fragment OnCreateContentFragment()
		{
			return new TFragmentRight();
		}
	}
}
