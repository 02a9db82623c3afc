/*
 * Shows a visitor-information item in a web view and routes link taps either within the app or to
 * outside activities. A single topic loads from its own URL or from the language asset folder. A
 * group loads as one merged HTML page built by ContentManager. The current item's asset name is
 * saved and used to look the item up again on re-creation. A link to another group stays in this
 * pane when an index fragment shares the same manager, and otherwise opens a new activity.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using LibVisits;
using LibAndroid;
using Android.Net;

namespace Visits
{
	public class VisitorInfoTopicFragment : WebViewFragment
	{
		const string BK_ASSET_NAME="assetName";

		VisitorInfoBase _info;

		/// <summary>
		/// The parameterless constructor is the one used on re-creation, so it starts at the visit
		/// index; OnCreate replaces that item when saved state exists.
		/// </summary>
		public VisitorInfoTopicFragment() : base()
		{
			_info=ContentManager.Instance.GetVisitorInfo("info/visit/index.xml");
		}

		internal VisitorInfoTopicFragment(VisitorInfoBase info)
			: base()
		{
			_info = info;
		}

		internal void LoadTopic(VisitorInfoBase item)
		{
			_info = item;
			UpdateWebView();
		}

		public override void OnCreate(Bundle savedInstance)
		{
			base.OnCreate(savedInstance);

			// Restore browsing position
			if(savedInstance != null)
			{
				var assetName = savedInstance.GetString(BK_ASSET_NAME);
				_info = ContentManager.Instance.GetVisitorInfo(assetName);
			}
		}

		public override void OnSaveInstanceState(Bundle bundle)
		{
			base.OnSaveInstanceState(bundle);

			if (_info != null)
			{
				bundle.PutString(BK_ASSET_NAME, _info.AssetName);
			}
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			UpdateWebView();
		}

		public void UpdateWebView()
		{
			if (_info == null)
				return;

			var topic = _info as VisitorInfoTopic;
			if (topic != null)
			{
				// An asset name that already has a scheme is a full URL and loads as is; a plain
				// name is resolved under the current language's asset folder.
				if (topic.AssetName.IndexOf("://")>=0)
				{
					WebView.LoadUrl(topic.AssetName);
				}
				else
				{
					WebView.LoadUrl(string.Format("file:///android_asset/{0}/{1}", GetString(Resource.String.assetLanguageCode), topic.AssetName));
				}
			}

			var grp = _info as VisitorInfoGroup;
			if (grp != null)
			{
				string baseUrl = ContentManager.Instance.BaseUrlForGroup(grp);
				string merged = ContentManager.Instance.CreateMergedTopic(grp);
				WebView.LoadDataWithBaseURL(baseUrl, merged, "text/html", "utf8", null);
			}

			var split=SplitViewFragment.GetContainingSplitter(this);
			if (split!=null)
				split.ContentTitle = _info.Title;
		}

		/// <summary>
		/// Asset links are resolved to visitor items; every other URL goes to an outside viewer.
		/// True is returned in all cases.
		/// </summary>
		public override bool HandleUrl(string url)
		{
			if (url.StartsWith("file:///android_asset/"))
			{
				var item = ContentManager.Instance.GetVisitorInfo(url);

				var grp = item as VisitorInfoGroup;
				if (grp!=null)
				{
					// A fragment in the left frame of the same manager means a two-pane layout, so
					// the group loads here and is selected in the index.
					var indexFragment=(VisitorInfoFragment)FragmentManager.FindFragmentById(Resource.Id.lhs_fragment_frame);
					if (indexFragment!=null)
					{
						LoadTopic(grp);
						indexFragment.SelectGroup(grp);
					}
					else
					{
						var intent = new Intent(Activity, typeof(VisitorInfoActivity));
						// The same key is used for saved state and intent extras, so both carry
						// the asset name under one name.
						intent.PutExtra(BK_ASSET_NAME, item.AssetName);
						StartActivity(intent);
					}
				}
				else
				{
					var intent = new Intent(Activity, typeof(VisitorInfoTopicActivity));
					intent.PutExtra(BK_ASSET_NAME, item.AssetName);
					StartActivity(intent);
				}

			}
			else
			{
				this.StartActivity(new Intent(Intent.ActionView).SetData(Android.Net.Uri.Parse(url)));
			}
			return true;
		}

    }
}
