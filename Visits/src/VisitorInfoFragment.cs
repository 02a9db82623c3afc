/*
 * Lists the children of one visitor info group as cards or checkable rows. A child whose asset
 * name contains "://" opens externally. Otherwise a two-pane layout loads it into the
 * VisitorInfoTopicFragment beside the list, while a single-pane layout starts VisitorInfoActivity
 * for a subgroup or VisitorInfoTopicActivity for a topic. The selection is kept as the child's
 * title, and the group's asset name is saved so the group can be found again.
 */
using Android.OS;
using Android.Content;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using LibAndroid;
using LibVisits;
using LibCore;
using Android.Views.Animations;
using System.Collections.Generic;

namespace Visits
{
	public class VisitorInfoFragment : Android.Support.V4.App.Fragment
	{
		const string BK_SELECTION = "BK_SELECTION";
		const string BK_ASSET_NAME = "BK_ASSET_NAME";

		VisitorInfoGroup _visitorInfoGroup;
		DataAdapter _listAdapter;
		private ListView _listView;
		private string _selection;
		private bool _showSelectedItem;

		/// <summary>
		/// Starts from the root index; OnCreate swaps in the saved group when state exists.
		/// </summary>
		public VisitorInfoFragment ()
		{
			_visitorInfoGroup = (VisitorInfoGroup) ContentManager.Instance.GetVisitorInfo ("info/index.xml");
		}
		
		internal VisitorInfoFragment (VisitorInfoGroup group)
		{
			_visitorInfoGroup = group;
		}

		public override void OnCreate (Bundle savedInstance)
		{
			base.OnCreate (savedInstance);
			
			_showSelectedItem = AndroidExtensions.IsScreenLayoutLarge (Resources.Configuration);
			
			if (savedInstance != null)
			{
				// A recreated fragment comes back through the parameterless constructor, so its
				// group is found again by asset name.
				_visitorInfoGroup = (VisitorInfoGroup) ContentManager.Instance.GetVisitorInfo (savedInstance.GetString (BK_ASSET_NAME));
				_selection = savedInstance.GetString (BK_SELECTION);
			}
			else
			{
				// A fresh fragment selects its first child, so the group needs at least one child.
				_selection = _visitorInfoGroup.Children [0].Title;
			}
		}

		public override void OnSaveInstanceState (Bundle bundle)
		{
			if (_selection != null)
				bundle.PutString (BK_SELECTION, _selection);
			bundle.PutString (BK_ASSET_NAME, _visitorInfoGroup.AssetName);
				
			base.OnSaveInstanceState (bundle);
		}
		
		/// <summary>
		/// Needs OnCreateView to have run, since the adapter is created there; the check marks are
		/// recomputed by title on the next redraw.
		/// </summary>
		public void SelectGroup (VisitorInfoGroup group)
		{
			_selection = group.Title;
			_listAdapter.NotifyDataSetChanged ();
		}
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstance)
		{
			View root = inflater.Inflate (Resource.Layout.VisitorInfo, container, false);
			
			_listView = root.FindViewById<ListView> (Android.Resource.Id.List);
			
			_listAdapter = new DataAdapter (this);
			
			_listView.Adapter = _listAdapter;
			_listView.ItemClick += onItemClick;

			return root;
		}
		
		
		void onItemClick (object sender, AdapterView.ItemClickEventArgs args)
		{
			// This list has no header views, so the click position indexes Children directly.
			VisitorInfoBase item = _visitorInfoGroup.Children [args.Position];
			if (item == null)
				return;
				
			// Only topics are tested for "://"; such an asset name is treated as a URI and handed
			// to an external viewer rather than loaded in the app.
			if (item is VisitorInfoTopic && item.AssetName.IndexOf ("://") >= 0)
			{
				StartActivity (new Intent (Intent.ActionView).SetData (global::Android.Net.Uri.Parse (item.AssetName )));
				return;
			}
			
			// A fragment found in rhs_fragment_frame is what marks the two-pane layout; without
			// one, FindFragmentById returns null.
			VisitorInfoTopicFragment infoPanel = (VisitorInfoTopicFragment) FragmentManager.FindFragmentById (Resource.Id.rhs_fragment_frame);
			if (infoPanel != null)
			{
				// two-pane view
				infoPanel.LoadTopic (item);
				_selection = item.Title;
				
				if (_showSelectedItem)
				{
					LibAndroid.Utils.SetCheckableChildren (_listView, false);
					((CheckedTextView) args.View).Checked = true;
				}

				SplitViewFragment.GetContainingSplitter (this).HideSidePanel ();
			}
			else
			{
				// single-pane view
				VisitorInfoGroup group = item as VisitorInfoGroup;
				// Each child is a group or a topic, and the target activity looks up again the
				// asset name passed to it.
				if (group != null)
				{
					Intent intent = new Intent (Activity, typeof (VisitorInfoActivity))
						.PutExtra ("assetName", group.AssetName);
					StartActivity (intent);
				}
				
				VisitorInfoTopic topic = item as VisitorInfoTopic;
				if (topic != null)
				{
					Intent intent = new Intent (Activity, typeof (VisitorInfoTopicActivity))
						.PutExtra ("assetName", topic.AssetName);
					StartActivity (intent);
				}
			}
		}
		
		class DataAdapter : global::Android.Widget.BaseAdapter<VisitorInfoBase>
		{
			VisitorInfoFragment _owner;
			int _marginPixels;
		
			public DataAdapter (VisitorInfoFragment owner)
			{
				_owner = owner;
				// Ten scaled pixels as whole pixels: a ScaledDensity of 1.5 gives 15, and the cast
				// truncates any fraction.
				_marginPixels = (int) (owner.Resources.DisplayMetrics.ScaledDensity * 10);
			}
			
			public override VisitorInfoBase this [int position]
			{
				get { return _owner._visitorInfoGroup.Children [position]; }
			}
			
			public override int Count
			{
				get { return _owner._visitorInfoGroup.Children.Count; }
			}
			
			public override long GetItemId (int position)
			{
				return position;
			}
			
			public override View GetView (int position, View convertView, ViewGroup parent)
			{
				VisitorInfoBase item = _owner._visitorInfoGroup.Children [position];
				
				View root = convertView != null ? convertView : _owner.Activity.LayoutInflater.Inflate (Resource.Layout.VisitorInfoCell, null);
				
				LinearLayout card = root as LinearLayout;
				TextView textView = null;
				
				if (card != null)
				{
					LinearLayout innerFrame = card.FindViewById<LinearLayout> (Resource.Id.innerFrame);
					textView = card.FindViewById<TextView> (Resource.Id.textview);
					
					// The position picks the card segment. With three children, 0 is the top
					// (padding above), 1 the middle (no vertical padding) and 2 the bottom
					// (padding below); a lone child takes the top style only.
					if (position == 0)
					{
						innerFrame.SetBackgroundDrawable (_owner.Resources.GetDrawable(Resource.Drawable.gradient_cell_top));
						card.SetPadding (_marginPixels, _marginPixels, _marginPixels, 0);
					}
					else if (position < _owner._visitorInfoGroup.Children.Count - 1)
					{
						innerFrame.SetBackgroundDrawable (_owner.Resources.GetDrawable(Resource.Drawable.gradient_cell));
						card.SetPadding (_marginPixels, 0, _marginPixels, 0);
					}
					else
					{	
						innerFrame.SetBackgroundDrawable (_owner.Resources.GetDrawable(Resource.Drawable.gradient_cell_bottom));
						card.SetPadding (_marginPixels, 0, _marginPixels, _marginPixels);
					}
				}
				else
				{
					// A cell whose root is not a LinearLayout is itself the text view. Rows are
					// checked by comparing titles, so children sharing a title are checked
					// together.
					textView = (TextView) root;
				
					if (_owner._showSelectedItem)
						((CheckedTextView) root).Checked = _owner._selection == item.Title;
				}
				
				textView.Text = item.Title;
				
				return root;
			}
		}
	}
}
