// Stands in for Android.Widget and Android.Text; not Android.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.Text
{
	public class AfterTextChangedEventArgs : EventArgs
	{
	}
}

namespace Android.Widget
{
	public interface ICheckable
	{
		bool Checked { get; set; }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context)
		{
		}
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context)
		{
		}
	}

	public class TextView : View
	{
		string _text = "";

		public TextView(Context context) : base(context)
		{
		}

		public string Text
		{
			get { return _text; }
			set
			{
				_text = value ?? "";
				if (AfterTextChanged != null)
					AfterTextChanged(this, new Android.Text.AfterTextChangedEventArgs());
			}
		}

		public event EventHandler<Android.Text.AfterTextChangedEventArgs> AfterTextChanged;

		internal override void Render(List<string> lines, string indent)
		{
			lines.Add(indent + Text + Label + Decoration);
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context)
		{
		}

		internal override void Render(List<string> lines, string indent)
		{
			lines.Add(indent + "[" + Text + (Stubs.Device.Device.Current.Focused == this ? "|" : "") + "]" + Label);
		}
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context)
		{
		}

		internal override void Render(List<string> lines, string indent)
		{
			lines.Add(indent + "(" + Text + ")" + Label);
		}
	}

	public class CheckedTextView : TextView, ICheckable
	{
		public CheckedTextView(Context context) : base(context)
		{
		}

		public bool Checked { get; set; }

		internal override void Render(List<string> lines, string indent)
		{
			lines.Add(indent + (Checked ? "[x] " : "[ ] ") + Text + Label + Decoration);
		}
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context)
		{
		}

		public ImageView(Context context, Util.IAttributeSet attrs) : base(context, attrs)
		{
		}

		public Graphics.Drawables.Drawable Drawable { get; private set; }

		public void SetImageBitmap(Graphics.Bitmap bm)
		{
			Drawable = bm == null ? null : new Graphics.Drawables.BitmapDrawable { Bitmap = bm, Name = "bitmap" };
		}

		public void SetImageResource(int resId)
		{
			Drawable = new Graphics.Drawables.Drawable { Name = Content.Res.Resources.DrawableName(resId) };
		}

		internal override void Render(List<string> lines, string indent)
		{
			lines.Add(indent + "image" + Label + (Drawable == null ? "" : ": " + Drawable.Name));
		}
	}

	public abstract class BaseAdapter : Java.Lang.Object
	{
		internal event Action Changed;

		public abstract int Count { get; }
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);

		public virtual int ViewTypeCount
		{
			get { return 1; }
		}

		public virtual int GetItemViewType(int position)
		{
			return 0;
		}

		public virtual bool AreAllItemsEnabled()
		{
			return true;
		}

		public virtual bool IsEnabled(int position)
		{
			return true;
		}

		public void NotifyDataSetChanged()
		{
			if (Changed != null)
				Changed();
		}
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
	}

	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context)
		{
		}

		public class ItemClickEventArgs : EventArgs
		{
			public AdapterView Parent { get; internal set; }
			public View View { get; internal set; }
			public int Position { get; internal set; }
			public long Id { get; internal set; }
		}
	}

	/// <summary>
	/// Its children are the header views, then one row per adapter position made by GetView on
	/// the layout pass after the adapter is set or its data changes.
	/// </summary>
	public class ListView : AdapterView
	{
		BaseAdapter _adapter;
		bool _dirty;

		public ListView(Context context) : base(context)
		{
		}

		public int HeaderViewsCount { get; private set; }

		public event EventHandler<ItemClickEventArgs> ItemClick;

		public BaseAdapter Adapter
		{
			get { return _adapter; }
			set
			{
				_adapter = value;
				// Setting a null adapter throws here, and a replaced adapter's handler stays
				// attached. Android's ListView accepts null and unregisters the old adapter.
				_adapter.Changed += () => _dirty = true;
				_dirty = true;
			}
		}

		public void AddHeaderView(View v)
		{
			AddView(v);
			HeaderViewsCount++;
		}

		internal override void Layout()
		{
			if (_dirty && _adapter != null) {
				_dirty = false;
				foreach (var row in Children.Skip(HeaderViewsCount).ToList())
					RemoveView(row);
				// Each row is made afresh with a null convertView, where Android may pass a
				// recycled row.
				for (int i = 0; i < _adapter.Count; i++)
					AddView(_adapter.GetView(i, null, this));
			}
			base.Layout();
		}

		/// <summary>
		/// Taps the row showing text; returns false when no shown row does.
		/// </summary>
		internal bool Tap(string text)
		{
			for (int position = HeaderViewsCount; position < ChildCount; position++) {
				var row = GetChildAt(position);
				if (row.Visibility != ViewStates.Visible || !row.Shown().OfType<TextView>().Any(t => t.Text == text))
					continue;
				if (_adapter.IsEnabled(position - HeaderViewsCount) && ItemClick != null)
					ItemClick(this, new ItemClickEventArgs { Parent = this, View = row, Position = position, Id = _adapter.GetItemId(position - HeaderViewsCount) });
				return true;
			}
			return false;
		}

		internal override void Render(List<string> lines, string indent)
		{
			lines.Add(indent + "list" + Label + ":");
			RenderChildren(lines, indent + "  ");
		}
	}

	public class TabHost : FrameLayout
	{
		internal readonly List<TabSpec> Tabs = new List<TabSpec>();
		internal string CurrentTag;

		public TabHost(Context context) : base(context)
		{
		}

		public TabSpec NewTabSpec(string tag)
		{
			return new TabSpec { Tag = tag };
		}

		public class TabSpec : Java.Lang.Object
		{
			internal string Tag, Label;
			internal Graphics.Drawables.Drawable Icon;

			public TabSpec SetIndicator(string label, Graphics.Drawables.Drawable icon)
			{
				Label = label;
				Icon = icon;
				return this;
			}
		}

		internal virtual void SetCurrentTabByTag(string tag)
		{
			// Any tag is stored here, even one that no tab has, while Android ignores such a tag.
			CurrentTag = tag;
		}

		internal override void SaveState(Android.OS.Bundle state)
		{
			state["android:tabhost:" + Id] = CurrentTag;
			base.SaveState(state);
		}

		internal override void RestoreState(Android.OS.Bundle state)
		{
			var tag = state["android:tabhost:" + Id] as string;
			if (tag != null)
				CurrentTag = tag;
			base.RestoreState(state);
		}

		internal override void Render(List<string> lines, string indent)
		{
			lines.Add(indent + "tabs: " + string.Join(" ", Tabs.Select(t => t.Tag == CurrentTag ? "[" + t.Tag + ": " + t.Label + "]" : t.Tag + ": " + t.Label)));
			RenderChildren(lines, indent);
		}
	}
}
