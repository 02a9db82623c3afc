/*
 * Lists centres under a search bar that is added as a list header, and filters through
 * ContentManager as the user types. Clicking a centre either loads it into the panel of the
 * containing split view or starts CentreInfoActivity, and on large screens the chosen row stays
 * checked. The nested adapter reads _items directly, so each replacement of that list is followed
 * by NotifyDataSetChanged. The selection survives recreation as the centre's HtmlFile.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using LibAndroid;
using LibVisits;
using System;
using Android.Views.InputMethods;
using Android.Text;

namespace Visits
{
	public class CentresListFragment : Android.Support.V4.App.Fragment
	{
		const string BK_SELECTION = "BK_SELECTION";

		/// <summary>
		/// Mixes group headings and centres; only the CentreInfo entries respond to clicks.
		/// </summary>
		List<CentreBase> _items = new List<CentreBase> ();
		CentreInfo _selection;
		bool _showSelectedItem;
		
		DataAdapter _listAdapter;
		private ListView _listView;

		public CentresListFragment ()
		{
		}
			
		EditText searchBox;
		Button cancelSearch;
		View searchBar;
	
		public override void OnCreate (Bundle savedInstance)
		{
			base.OnCreate (savedInstance);
			
			if (savedInstance != null)
			{
				string selection = savedInstance.GetString (BK_SELECTION);
				_selection = ContentManager.Instance.GetCentre (selection);
			}
				
			// A saved HtmlFile that no longer resolves, or no saved state at all, falls back to
			// the first entry of AllCentres.
			if (_selection == null)
				_selection = ContentManager.Instance.AllCentres[0];
		}
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstance)
		{
			View root = inflater.Inflate (Resource.Layout.CentresList, container, false);

			// The list is loaded for an empty filter before the adapter exists, so the first
			// layout already has rows.
			Populate (string.Empty);

			_listView = root.FindViewById<ListView> (Android.Resource.Id.List);

			searchBar = inflater.Inflate (Resource.Layout.SearchBar, null);
			searchBox = searchBar.FindViewById<EditText> (Resource.Id.searchBox);
			searchBox.FocusChange += onSearchTextFocusChanged;
			searchBox.AfterTextChanged += onSearchTextChanged;
			
			// The search bar sits ahead of the rows as a header, which shifts every click position
			// by one (see onItemClick).
			_listView.AddHeaderView (searchBar);
			
			cancelSearch = searchBar.FindViewById<Button> (Resource.Id.cancelButton);
			cancelSearch.Click += onCancelSearch;

			_listAdapter = new DataAdapter (this);
			_listView.Adapter = _listAdapter;
			_listView.ItemClick += onItemClick;
			_showSelectedItem = AndroidExtensions.IsScreenLayoutLarge (Resources.Configuration);

			return root;
		}

		public override void OnSaveInstanceState (Bundle bundle)
		{
			if (_selection != null)
				bundle.PutString (BK_SELECTION, _selection.HtmlFile);
				
			base.OnSaveInstanceState (bundle);
		}

		void onSearchTextChanged (object sender, EventArgs args)
		{
			Populate (searchBox.Text);
			_listAdapter.NotifyDataSetChanged ();
		}
		
		void onSearchTextFocusChanged (object sender, View.FocusChangeEventArgs args)
		{
			if (args.HasFocus)
				cancelSearch.Visibility = ViewStates.Visible;
		}
		
		void onItemClick (object sender, AdapterView.ItemClickEventArgs args)
		{
			// Click positions count the header: with the search bar as the only header, tapping
			// the first centre gives position 1 and index 1 - 1 = 0. A group heading casts to null
			// here and the click is ignored.
			CentreInfo item = _items [args.Position - _listView.HeaderViewsCount] as CentreInfo;
			if (item == null)
				return;

			SplitViewFragment splitter = SplitViewFragment.GetContainingSplitter (this);

			if (splitter != null)
			{
				// two pane view: update fragment, hide list, and make it look like selected
				CentreInfoFragment panel = (CentreInfoFragment)FragmentManager.FindFragmentById (Resource.Id.rhs_fragment_frame);
				panel.SetCentre (item);
				splitter.HideSidePanel ();
			}
			else
			{
				// single pane, start activity
				Intent intent = new Intent (Activity, typeof (CentreInfoActivity));
				// CentreInfoActivity reads this extra back and resolves it with
				// ContentManager.GetCentre.
				intent.PutExtra ("url", item.HtmlFile);
				StartActivity (intent);
			}

			// The selection is recorded in both layouts, so saved state and the adapter's check
			// marks follow it.
			_selection = item;
			if (_showSelectedItem)
			{
				LibAndroid.Utils.SetCheckableChildren (_listView, false);
				((CheckedTextView) args.View).Checked = true;
			}
		}
		
		void onCancelSearch (object sender, EventArgs args)
		{
			// Resets to the unfiltered list, clears the text and focus, and hides the soft
			// keyboard for the search box's window. It also hides the cancel button that gaining
			// focus made visible.
			Populate (string.Empty);
			searchBox.Text = string.Empty;
			searchBox.ClearFocus ();
			
			InputMethodManager imm = (InputMethodManager) Activity.GetSystemService (global::Android.Content.Context.InputMethodService);
			imm.HideSoftInputFromWindow (searchBox.WindowToken, HideSoftInputFlags.None);
			
			_listView.RequestFocus ();
			_listAdapter.NotifyDataSetChanged ();
			
			cancelSearch.Visibility = ViewStates.Gone;
		}

		void Populate (string filter)
		{
			_items = ContentManager.Instance.GetCentres (filter);
		}
		
		/// <summary>
		/// Serves two row types, 0 for CentreGroup headings and 1 for centres, so a recycled
		/// convertView always comes from the matching layout and the casts in GetView hold. Groups
		/// are reported as disabled, which keeps them from being clicked.
		/// </summary>
		class DataAdapter : global::Android.Widget.BaseAdapter<CentreBase>
		{
			CentresListFragment _owner;
		
			public DataAdapter (CentresListFragment owner)
			{
				_owner = owner;
			}
			
			public override CentreBase this [int position]
			{
				get { return _owner._items [position]; }
			}
			
			public override int Count
			{
				get { return _owner._items.Count; }
			}
			
			public override long GetItemId (int position)
			{
				return position;
			}
			
			public override int ViewTypeCount
			{
				get { return 2; }
			}

			public override int GetItemViewType (int position)
			{
				if (_owner._items [position] is CentreGroup)
					return 0;
				else
					return 1;
			}
			
			public override bool AreAllItemsEnabled ()
			{
				return false;
			}
			
			public override bool IsEnabled (int position)
			{
				return _owner._items [position] is CentreInfo;
			}

			public override View GetView (int position, View convertView, ViewGroup parent)
			{
				TextView view = (TextView) convertView;
				CentreBase item = _owner._items [position];
				
				if (item is CentreGroup)
				{
					if (view == null)
						view = (TextView) _owner.Activity.LayoutInflater.Inflate (Resource.Layout.CentreGroupCell, null);
				}
				else
				{
					if (view == null)
						view = (TextView) _owner.Activity.LayoutInflater.Inflate (Resource.Layout.CentreCell, null);

					// The check mark is set again on every bind, because a recycled view may still
					// carry another centre's state.
					if (_owner._showSelectedItem)
						((CheckedTextView) view).Checked = _owner._selection == item;
				}
				
				view.Text = item.Title;
				return view;
			}
		}
	}
}
