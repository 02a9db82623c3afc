// Stands in for Android.Views and Android.Views.InputMethods; not Android.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.OS;
using Stubs.Device;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}

	public enum WindowFeatures
	{
		NoTitle = 1,
	}

	public enum ScrollbarStyles
	{
		OutsideOverlay = 0x02000000,
	}

	public class View : Java.Lang.Object
	{
		internal ViewGroup ParentGroup;
		internal bool LaidOut;
		internal int[] Padding;
		internal Graphics.Drawables.Drawable Background;

		public View(Context context)
		{
			Context = context;
			ViewTreeObserver = new ViewTreeObserver();
		}

		public View(Context context, Util.IAttributeSet attrs) : this(context)
		{
		}

		public Context Context { get; private set; }
		public int Id { get; set; }
		public ViewStates Visibility { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public ViewTreeObserver ViewTreeObserver { get; private set; }

		public IBinder WindowToken
		{
			// Always null here; Android gives the window's token once the view is attached to a
			// window.
			get { return null; }
		}

		public event EventHandler Click;
		public event EventHandler<FocusChangeEventArgs> FocusChange;

		public class FocusChangeEventArgs : EventArgs
		{
			public bool HasFocus { get; internal set; }
		}

		internal bool Clickable
		{
			get { return Click != null; }
		}

		internal void PerformClick()
		{
			if (Click != null)
				Click(this, EventArgs.Empty);
		}

		/// <summary>
		/// Any view takes focus and true comes back here; Android returns false for a view that
		/// cannot take focus.
		/// </summary>
		public bool RequestFocus()
		{
			var previous = Device.Current.Focused;
			if (previous == this)
				return true;
			Device.Current.Focused = this;
			if (previous != null)
				previous.OnFocusChanged(false);
			OnFocusChanged(true);
			return true;
		}

		public void ClearFocus()
		{
			if (Device.Current.Focused != this)
				return;
			Device.Current.Focused = null;
			OnFocusChanged(false);
		}

		void OnFocusChanged(bool hasFocus)
		{
			if (FocusChange != null)
				FocusChange(this, new FocusChangeEventArgs { HasFocus = hasFocus });
		}

		public T FindViewById<T>(int id) where T : View
		{
			return (T)FindViewById(id);
		}

		public View FindViewById(int id)
		{
			return Descendants().FirstOrDefault(v => v.Id == id);
		}

		public void SetPadding(int left, int top, int right, int bottom)
		{
			Padding = new[] { left, top, right, bottom };
		}

		public void SetBackgroundDrawable(Graphics.Drawables.Drawable d)
		{
			Background = d;
		}

		internal virtual IEnumerable<View> Children
		{
			get { return Enumerable.Empty<View>(); }
		}

		/// <summary>
		/// This view and all below it, hidden ones included.
		/// </summary>
		internal IEnumerable<View> Descendants()
		{
			yield return this;
			foreach (var child in Children)
				foreach (var view in child.Descendants())
					yield return view;
		}

		/// <summary>
		/// The children a person can see.
		/// </summary>
		internal IEnumerable<View> ShownChildren
		{
			get { return Children.Where(c => c.Visibility == ViewStates.Visible); }
		}

		/// <summary>
		/// This view and all below it that a person can see.
		/// </summary>
		internal IEnumerable<View> Shown()
		{
			if (Visibility != ViewStates.Visible)
				yield break;
			yield return this;
			foreach (var child in ShownChildren)
				foreach (var view in child.Shown())
					yield return view;
		}

		internal virtual void SaveState(Bundle state)
		{
			foreach (var child in Children)
				child.SaveState(state);
		}

		internal virtual void RestoreState(Bundle state)
		{
			foreach (var child in Children)
				child.RestoreState(state);
		}

		internal virtual void Layout()
		{
			if (Visibility == ViewStates.Gone)
				return;
			LaidOut = true;
			foreach (var child in Children.ToList())
				child.Layout();
		}

		internal string IdName
		{
			get { return Id == 0 ? null : Device.Current.ResourceName("Id", Id); }
		}

		internal string Label
		{
			get { return IdName == null ? "" : " #" + IdName.Replace("android:", ""); }
		}

		internal string Decoration
		{
			get
			{
				var text = Background == null ? "" : " background=" + Background.Name;
				if (Padding != null)
					text += " padding=" + string.Join(",", Padding);
				return text;
			}
		}

		/// <summary>
		/// Writes what a person sees of this view; a plain view shows nothing but its decoration.
		/// </summary>
		internal virtual void Render(List<string> lines, string indent)
		{
			if (Decoration != "")
				lines.Add(indent + "[" + GetType().Name + Label + Decoration + "]");
		}

		internal void RenderChildren(List<string> lines, string indent)
		{
			foreach (var child in ShownChildren)
				child.Render(lines, indent);
		}
	}

	public class ViewGroup : View
	{
		readonly List<View> _children = new List<View>();

		public ViewGroup(Context context) : base(context)
		{
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			/// <summary>
			/// Width and height are dropped here, unlike Android, which keeps them in the Width and
			/// Height fields.
			/// </summary>
			public LayoutParams(int width, int height)
			{
			}
		}

		public int ChildCount
		{
			get { return _children.Count; }
		}

		public View GetChildAt(int index)
		{
			return _children[index];
		}

		internal void AddView(View child)
		{
			if (child.ParentGroup != null)
				throw new InvalidOperationException("IllegalStateException: The specified child already has a parent.");
			child.ParentGroup = this;
			_children.Add(child);
		}

		internal void RemoveView(View child)
		{
			child.ParentGroup = null;
			_children.Remove(child);
		}

		internal override IEnumerable<View> Children
		{
			get { return _children; }
		}

		internal override void Render(List<string> lines, string indent)
		{
			base.Render(lines, indent);
			RenderChildren(lines, Decoration == "" ? indent : indent + "  ");
		}
	}

	public class ViewTreeObserver : Java.Lang.Object
	{
		readonly List<IOnGlobalLayoutListener> _listeners = new List<IOnGlobalLayoutListener>();

		public interface IOnGlobalLayoutListener
		{
			void OnGlobalLayout();
		}

		public bool IsAlive
		{
			// Always true here; Android reports false once the observer is no longer alive and
			// must not be used.
			get { return true; }
		}

		public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener)
		{
			_listeners.Add(listener);
		}

		public void RemoveGlobalOnLayoutListener(IOnGlobalLayoutListener listener)
		{
			_listeners.Remove(listener);
		}

		internal void DispatchOnGlobalLayout()
		{
			foreach (var listener in _listeners.ToList())
				listener.OnGlobalLayout();
		}
	}

	/// <summary>
	/// Builds views from a layout file: element names are view classes, and only android:id,
	/// android:text and android:visibility are read.
	/// </summary>
	public class LayoutInflater : Java.Lang.Object
	{
		static readonly XNamespace Android = "http://schemas.android.com/apk/res/android";

		internal LayoutInflater(Context context)
		{
			Context = context;
		}

		public Context Context { get; private set; }

		public View Inflate(int resource, ViewGroup root)
		{
			return Inflate(resource, root, root != null);
		}

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var view = Create(XDocument.Load(Context.Resources.LayoutFile(resource)).Root);
			if (root == null || !attachToRoot)
				return view;
			root.AddView(view);
			return root;
		}

		View Create(XElement element)
		{
			var name = element.Name.LocalName.Split('.').Last();
			var type = typeof(View).Assembly.GetTypes().Single(t => t.Name == name && typeof(View).IsAssignableFrom(t));
			var view = (View)Activator.CreateInstance(type, Context);
			var id = (string)element.Attribute(Android + "id");
			if (id != null)
				view.Id = Device.Current.ResourceId("Id", id);
			var text = (string)element.Attribute(Android + "text");
			if (text != null)
				((Widget.TextView)view).Text = text.StartsWith("@string/") ? Context.Resources.GetString(Device.Current.ResourceId("String", text)) : text;
			var visibility = (string)element.Attribute(Android + "visibility");
			if (visibility != null)
				view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), visibility, true);
			foreach (var child in element.Elements())
				((ViewGroup)view).AddView(Create(child));
			return view;
		}
	}

	public class Window : Java.Lang.Object
	{
		internal int Width, Height;

		public void SetLayout(int width, int height)
		{
			Width = width;
			Height = height;
		}
	}

	public static class WindowManagerLayoutParams
	{
		public const int WrapContent = -2;
	}

	public interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	public class Display : Java.Lang.Object
	{
		public int Width
		{
			get { return Device.Current.Resources.DisplayMetrics.WidthPixels; }
		}
	}

	class WindowManager : Java.Lang.Object, IWindowManager
	{
		public Display DefaultDisplay
		{
			get { return new Display(); }
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags
	{
		None = 0,
	}

	public class InputMethodManager : Java.Lang.Object
	{
		/// <summary>
		/// Nothing is hidden here and true comes back whatever the token, unlike Android, which
		/// hides the soft keyboard of that window.
		/// </summary>
		public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
		{
			return true;
		}
	}
}
