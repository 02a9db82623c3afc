// Stands in for the Android support library v4 (Android.Support.V4.App); not the support library.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Stubs.Device;

namespace Android.Support.V4.App
{
	using View = Android.Views.View;

	public class Fragment : Java.Lang.Object
	{
		internal int ContainerId;
		internal string Tag;
		internal bool Detached, ShowsDialog, Resumed, InView;
		FragmentManager _childFragmentManager;

		public FragmentActivity Activity { get; internal set; }
		public FragmentManager FragmentManager { get; internal set; }
		public View View { get; private set; }
		/// <summary>
		/// Only stored here: the support library keeps such a fragment's instance across
		/// recreation, while Restore below always makes a new one.
		/// </summary>
		public bool RetainInstance { get; set; }

		public FragmentManager ChildFragmentManager
		{
			get { return _childFragmentManager ?? (_childFragmentManager = new FragmentManager(Activity, this)); }
		}

		public Android.Content.Res.Resources Resources
		{
			get { return Activity.Resources; }
		}

		public string GetString(int resId)
		{
			return Activity.GetString(resId);
		}

		public void StartActivity(Intent intent)
		{
			Activity.StartActivity(intent);
		}

		public virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return null;
		}

		public virtual void OnViewCreated(View view, Bundle savedInstanceState)
		{
		}

		public virtual void OnResume()
		{
		}

		public virtual void OnPause()
		{
		}

		public virtual void OnDestroyView()
		{
		}

		public virtual void OnDestroy()
		{
		}

		public virtual void OnSaveInstanceState(Bundle outState)
		{
		}

		internal void PerformCreate(Bundle state)
		{
			OnCreate(state);
			if (state != null && state["android:fragments"] != null)
				ChildFragmentManager.Restore(state);
		}

		internal virtual void PerformCreateView(Bundle state)
		{
			var container = FragmentManager.Container(ContainerId);
			InView = true;
			View = OnCreateView(Activity.LayoutInflater, container, state);
			if (View != null && container != null)
				container.AddView(View);
			if (View != null)
				OnViewCreated(View, state);
			if (_childFragmentManager != null)
				_childFragmentManager.CreateViews(state);
		}

		internal void PerformResume()
		{
			if (Resumed || !InView)
				return;
			Resumed = true;
			OnResume();
			if (_childFragmentManager != null)
				_childFragmentManager.Resume();
		}

		internal void PerformPause()
		{
			if (!Resumed)
				return;
			if (_childFragmentManager != null)
				_childFragmentManager.Pause();
			Resumed = false;
			OnPause();
		}

		internal void PerformDestroyView()
		{
			PerformPause();
			if (!InView)
				return;
			if (_childFragmentManager != null)
				foreach (var child in _childFragmentManager.Fragments)
					child.PerformDestroyView();
			OnDestroyView();
			if (View != null && View.ParentGroup != null)
				View.ParentGroup.RemoveView(View);
			View = null;
			InView = false;
		}

		internal void PerformDestroy()
		{
			PerformDestroyView();
			if (_childFragmentManager != null)
				foreach (var child in _childFragmentManager.Fragments.ToList())
					child.PerformDestroy();
			OnDestroy();
		}

		internal Bundle PerformSave()
		{
			var state = new Bundle();
			OnSaveInstanceState(state);
			if (_childFragmentManager != null)
				_childFragmentManager.Save(state);
			return state;
		}
	}

	public class FragmentActivity : Android.App.Activity
	{
		FragmentManager _fragmentManager;

		public FragmentManager SupportFragmentManager
		{
			get { return _fragmentManager ?? (_fragmentManager = new FragmentManager(this, null)); }
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if (savedInstanceState != null && savedInstanceState["android:fragments"] != null) {
				SupportFragmentManager.Restore(savedInstanceState);
				MainLooper.Post(() => SupportFragmentManager.CreateViews(savedInstanceState));
			}
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			SupportFragmentManager.Save(outState);
		}

		internal override void PerformResume()
		{
			base.PerformResume();
			SupportFragmentManager.Resume();
		}

		internal override void PerformPause()
		{
			SupportFragmentManager.Pause();
			base.PerformPause();
		}

		internal override void PerformDestroy()
		{
			foreach (var fragment in SupportFragmentManager.Fragments.ToList())
				fragment.PerformDestroy();
			base.PerformDestroy();
		}
	}

	/// <summary>
	/// Holds an activity's or a fragment's fragments; its transactions run on the main looper.
	/// </summary>
	public class FragmentManager : Java.Lang.Object
	{
		readonly FragmentActivity _activity;
		readonly Fragment _parent;
		internal readonly List<Fragment> Fragments = new List<Fragment>();

		internal FragmentManager(FragmentActivity activity, Fragment parent)
		{
			_activity = activity;
			_parent = parent;
		}

		public FragmentTransaction BeginTransaction()
		{
			return new FragmentTransaction(this);
		}

		public Fragment FindFragmentById(int id)
		{
			return Fragments.LastOrDefault(f => f.ContainerId == id && !f.Detached) ?? Fragments.LastOrDefault(f => f.ContainerId == id);
		}

		internal Fragment FindFragmentByTag(string tag)
		{
			return Fragments.LastOrDefault(f => f.Tag == tag);
		}

		bool HasViews
		{
			get { return _parent == null ? _activity.Content != null : _parent.View != null; }
		}

		bool IsResumed
		{
			get { return _parent == null ? _activity.Resumed : _parent.Resumed; }
		}

		internal ViewGroup Container(int id)
		{
			if (id == 0)
				return null;
			var root = _parent == null ? _activity.Content : _parent.View;
			var container = root.FindViewById(id) as ViewGroup;
			if (container == null)
				throw new InvalidOperationException("IllegalArgumentException: No view found for id 0x" + id.ToString("x") + " (" + Device.Current.ResourceName("Id", id) + ")");
			return container;
		}

		internal void Add(Fragment fragment, int containerId, string tag)
		{
			fragment.Activity = _activity;
			fragment.FragmentManager = this;
			fragment.ContainerId = containerId;
			fragment.Tag = tag;
			Fragments.Add(fragment);
			fragment.PerformCreate(null);
			Attach(fragment);
		}

		internal void Attach(Fragment fragment)
		{
			fragment.Detached = false;
			if (!HasViews)
				return;
			fragment.PerformCreateView(null);
			if (IsResumed)
				fragment.PerformResume();
		}

		internal void Detach(Fragment fragment)
		{
			fragment.Detached = true;
			fragment.PerformDestroyView();
		}

		internal void Remove(Fragment fragment)
		{
			Fragments.Remove(fragment);
			fragment.PerformDestroy();
		}

		internal void CreateViews(Bundle state)
		{
			foreach (var fragment in Fragments.Where(f => !f.Detached && !f.InView).ToList()) {
				fragment.PerformCreateView(FragmentState(state, fragment));
				if (IsResumed)
					fragment.PerformResume();
			}
		}

		internal void Resume()
		{
			foreach (var fragment in Fragments.ToList())
				fragment.PerformResume();
		}

		internal void Pause()
		{
			foreach (var fragment in Fragments.ToList())
				fragment.PerformPause();
		}

		static Bundle FragmentState(Bundle state, Fragment fragment)
		{
			var saved = state == null ? null : state["android:fragments"] as List<Tuple<Fragment, Bundle>>;
			return saved == null ? null : saved.Where(s => s.Item1 == fragment).Select(s => s.Item2).FirstOrDefault();
		}

		internal void Save(Bundle outState)
		{
			outState["android:fragments"] = Fragments.Select(f => new SavedFragment {
				Type = f.GetType(), ContainerId = f.ContainerId, Tag = f.Tag, Detached = f.Detached, ShowsDialog = f.ShowsDialog, State = f.PerformSave()
			}).ToList();
		}

		/// <summary>
		/// Makes each saved fragment anew through its parameterless constructor and creates it
		/// with its saved state; views follow in CreateViews.
		/// </summary>
		internal void Restore(Bundle savedState)
		{
			var restored = new List<Tuple<Fragment, Bundle>>();
			foreach (var saved in (List<SavedFragment>)savedState["android:fragments"]) {
				var fragment = (Fragment)Activator.CreateInstance(saved.Type);
				fragment.Activity = _activity;
				fragment.FragmentManager = this;
				fragment.ContainerId = saved.ContainerId;
				fragment.Tag = saved.Tag;
				fragment.Detached = saved.Detached;
				fragment.ShowsDialog = saved.ShowsDialog;
				Fragments.Add(fragment);
				fragment.PerformCreate(saved.State);
				restored.Add(Tuple.Create(fragment, saved.State));
			}
			savedState["android:fragments"] = restored;
		}

		class SavedFragment
		{
			public Type Type;
			public int ContainerId;
			public string Tag;
			public bool Detached, ShowsDialog;
			public Bundle State;
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager _manager;
		readonly List<Action> _operations = new List<Action>();

		internal FragmentTransaction(FragmentManager manager)
		{
			_manager = manager;
		}

		/// <summary>
		/// Adding a fragment that is already added is not refused here; the support library throws
		/// IllegalStateException.
		/// </summary>
		public FragmentTransaction Add(int containerViewId, Fragment fragment)
		{
			return Add(containerViewId, fragment, null);
		}

		internal FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
		{
			_operations.Add(() => _manager.Add(fragment, containerViewId, tag));
			return this;
		}

		public FragmentTransaction Replace(int containerViewId, Fragment fragment)
		{
			_operations.Add(() => {
				foreach (var old in _manager.Fragments.Where(f => f.ContainerId == containerViewId).ToList())
					_manager.Remove(old);
				_manager.Add(fragment, containerViewId, null);
			});
			return this;
		}

		internal FragmentTransaction Attach(Fragment fragment)
		{
			_operations.Add(() => _manager.Attach(fragment));
			return this;
		}

		internal FragmentTransaction Detach(Fragment fragment)
		{
			_operations.Add(() => _manager.Detach(fragment));
			return this;
		}

		internal FragmentTransaction Remove(Fragment fragment)
		{
			_operations.Add(() => _manager.Remove(fragment));
			return this;
		}

		/// <summary>
		/// A commit after the state has been saved is not refused here, unlike the support library,
		/// which throws IllegalStateException.
		/// </summary>
		public int Commit()
		{
			MainLooper.Post(() => _operations.ForEach(op => op()));
			// Always 0 here; the support library returns a negative number when the transaction
			// was not added to the back stack.
			return 0;
		}
	}

	public class DialogFragment : Fragment, IDialogInterfaceOnDismissListener
	{
		bool _viewDestroyed;

		public Android.App.Dialog Dialog { get; private set; }

		public virtual Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			return new Android.App.Dialog(Activity);
		}

		public void Show(FragmentManager manager, string tag)
		{
			ShowsDialog = true;
			manager.BeginTransaction().Add(0, this, tag).Commit();
		}

		internal override void PerformCreateView(Bundle state)
		{
			_viewDestroyed = false;
			if (ShowsDialog)
				Dialog = OnCreateDialog(state);
			base.PerformCreateView(state);
			if (Dialog != null) {
				if (View != null)
					Dialog.SetContentView(View);
				Dialog.SetOnDismissListener(this);
				Dialog.Show();
			}
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();
			if (Dialog != null) {
				_viewDestroyed = true;
				Dialog.Dismiss();
				Dialog = null;
			}
		}

		public void OnDismiss(IDialogInterface dialog)
		{
			if (!_viewDestroyed)
				FragmentManager.BeginTransaction().Remove(this).Commit();
		}
	}

	/// <summary>
	/// Tabs whose fragments share one container: the current tab's fragment is attached, the
	/// others detached.
	/// </summary>
	public class FragmentTabHost : Android.Widget.TabHost
	{
		FragmentManager _manager;
		int _containerId;
		readonly Dictionary<string, Type> _classes = new Dictionary<string, Type>();

		public FragmentTabHost(Context context) : base(context)
		{
		}

		public void Setup(Context context, FragmentManager manager, int containerId)
		{
			_manager = manager;
			_containerId = containerId;
			MainLooper.Post(OnAttached);
		}

		/// <summary>
		/// The args bundle is ignored here, whereas the support library hands it to the tab's
		/// fragment as its arguments.
		/// </summary>
		public void AddTab(TabSpec tabSpec, Java.Lang.Class clss, Bundle args)
		{
			Tabs.Add(tabSpec);
			_classes[tabSpec.Tag] = clss.Type;
			if (CurrentTag == null)
				CurrentTag = tabSpec.Tag;
		}

		void OnAttached()
		{
			var transaction = _manager.BeginTransaction();
			foreach (var tab in Tabs) {
				var fragment = _manager.FindFragmentByTag(tab.Tag);
				if (fragment != null && !fragment.Detached && tab.Tag != CurrentTag)
					transaction.Detach(fragment);
			}
			Show(transaction, CurrentTag);
			transaction.Commit();
		}

		void Show(FragmentTransaction transaction, string tag)
		{
			var fragment = _manager.FindFragmentByTag(tag);
			if (fragment == null)
				transaction.Add(_containerId, (Fragment)Activator.CreateInstance(_classes[tag]), tag);
			else if (fragment.Detached)
				transaction.Attach(fragment);
		}

		internal override void SetCurrentTabByTag(string tag)
		{
			if (_manager == null || tag == CurrentTag || !_classes.ContainsKey(tag)) {
				base.SetCurrentTabByTag(tag);
				return;
			}
			var transaction = _manager.BeginTransaction();
			var current = _manager.FindFragmentByTag(CurrentTag);
			if (current != null)
				transaction.Detach(current);
			Show(transaction, tag);
			transaction.Commit();
			base.SetCurrentTabByTag(tag);
		}
	}
}
