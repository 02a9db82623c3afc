// The device of the Android stand-in: starts the app, keeps its activities, runs the looper and
// shows the screen as text; not Android.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Stubs.Device
{
	public class Device
	{
		public static Device Current { get; private set; }

		readonly Assembly _app;
		readonly List<Activity> _stack = new List<Activity>();
		readonly List<string> _printed = new List<string>();
		/// <summary>
		/// Activities from before the last turn or language change: each is made anew when it
		/// comes back to the top.
		/// </summary>
		readonly HashSet<Activity> _beforeChange = new HashSet<Activity>();
		Application _application;

		internal readonly Resources Resources;
		internal readonly AssetManager Assets = new AssetManager();
		internal readonly string DataDir;
		internal View Focused;

		/// <summary>
		/// A phone, or a tablet when large; preferences are kept in dataDir, or in a new folder
		/// when it is null.
		/// </summary>
		public Device(Assembly app, bool large, string dataDir)
		{
			Current = this;
			MainLooper.Clear();
			CultureInfo.CurrentCulture = new CultureInfo("en");
			_app = app;
			DataDir = dataDir ?? Directory.CreateTempSubdirectory("device").FullName;
			Directory.CreateDirectory(DataDir);
			Resources = new Resources {
				Configuration = new Configuration { ScreenLayout = large ? ScreenLayout.SizeLarge : ScreenLayout.SizeNormal },
				DisplayMetrics = new Android.Util.DisplayMetrics { ScaledDensity = 2, WidthPixels = large ? 1600 : 1080, HeightPixels = large ? 2560 : 1920 },
			};
		}

		internal static XElement Manifest
		{
			get { return XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml")).Root; }
		}

		Activity Top
		{
			get { return _stack.LastOrDefault(); }
		}

		/// <summary>
		/// Constructs the application, starts the launcher activity and gives the first screen,
		/// before any delayed post has run.
		/// </summary>
		public string Start()
		{
			return Run(() => {
				var type = _app.GetTypes().Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
				_application = (Application)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
					new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer }, null);
				_application.OnCreate();
				var launcher = _app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>() != null && t.GetCustomAttribute<ActivityAttribute>().MainLauncher);
				StartActivity(new Intent(_application, launcher));
			}, false);
		}

		/// <summary>
		/// Carries out one device command (see the commands of STANDIN.md) and gives the screen.
		/// </summary>
		public string Command(string line)
		{
			var parts = line.Trim().Split(new[] { ' ' }, 2);
			var argument = parts.Length > 1 ? parts[1] : "";
			return Run(() => {
				if (Top == null && parts[0] != "screen") {
					Print("nothing to do: the app is closed");
					return;
				}
				switch (parts[0]) {
				case "screen":
					break;
				case "tab":
					var host = Shown().OfType<TabHost>().FirstOrDefault();
					if (host == null || !host.Tabs.Any(t => t.Tag == argument))
						Print("nothing to tap: no tab " + argument);
					else
						host.SetCurrentTabByTag(argument);
					break;
				case "tap":
					if (!Shown().OfType<ListView>().Any(l => l.Tap(argument)))
						Print("nothing to tap: no row shows " + argument);
					break;
				case "type":
					var words = argument.Split(new[] { ' ' }, 2);
					var box = Shown().OfType<EditText>().FirstOrDefault(v => v.IdName == words[0]);
					if (box == null) {
						Print("nothing to type in: no edit box " + words[0]);
						break;
					}
					box.RequestFocus();
					box.Text = words.Length > 1 ? words[1] : "";
					break;
				case "click":
					Click(argument);
					break;
				case "link":
					if (!Shown().OfType<Android.Webkit.WebView>().Any(w => w.TapLink(argument)))
						Print("nothing to tap: no link to " + argument);
					break;
				case "marker":
					if (!Shown().OfType<Android.Gms.Maps.MapView>().Any(m => m.Map != null && m.Map.ClickInfoWindow(argument)))
						Print("nothing to tap: no marker " + argument);
					break;
				case "back":
					if (Top.Dialogs.Count > 0)
						Top.Dialogs.Last().Dismiss();
					else
						Top.OnBackPressed();
					break;
				case "rotate":
					var metrics = Resources.DisplayMetrics;
					(metrics.WidthPixels, metrics.HeightPixels) = (metrics.HeightPixels, metrics.WidthPixels);
					_beforeChange.UnionWith(_stack);
					Recreate(Top);
					break;
				case "locale":
					Resources.Configuration.Language = argument;
					CultureInfo.CurrentCulture = new CultureInfo(argument);
					_application.OnConfigurationChanged(Resources.Configuration);
					_beforeChange.UnionWith(_stack);
					Recreate(Top);
					break;
				default:
					Print("unknown command: " + parts[0]);
					break;
				}
			});
		}

		void Click(string name)
		{
			var dialog = Top.Dialogs.LastOrDefault(d => d.ButtonText == name);
			if (dialog != null) {
				dialog.ClickButton();
				return;
			}
			var view = Shown().FirstOrDefault(v => v.Clickable && (v.IdName == name || v is TextView && ((TextView)v).Text == name));
			if (view == null)
				Print("nothing to click: no button " + name);
			else
				view.PerformClick();
		}

		/// <summary>
		/// What a person can see: the dialogs, top first, then the activity's views.
		/// </summary>
		IEnumerable<View> Shown()
		{
			var roots = Top.Dialogs.AsEnumerable().Reverse().Where(d => d.ContentView != null).Select(d => d.ContentView).ToList();
			if (Top.Dialogs.Count == 0)
				roots.Add(Top.Content);
			return roots.SelectMany(r => r.Shown()).ToList();
		}

		string Run(Action action, bool waitForDelayed = true)
		{
			try {
				action();
				for (int pass = 0; pass < 10; pass++) {
					MainLooper.RunUntilIdle(waitForDelayed);
					if (Top == null)
						break;
					foreach (var root in Top.Dialogs.Where(d => d.ContentView != null).Select(d => d.ContentView).Concat(new[] { Top.Content }).ToList()) {
						root.Layout();
						foreach (var view in root.Descendants().ToList())
							view.ViewTreeObserver.DispatchOnGlobalLayout();
					}
					if (!MainLooper.Pending)
						break;
				}
			} catch (Exception ex) {
				Print("the app stopped: " + ex);
				MainLooper.Clear();
				_stack.Clear();
			}
			return Screen();
		}

		string Screen()
		{
			var lines = new List<string>();
			if (Top == null)
				lines.Add("== no activity: the app is closed ==");
			else {
				lines.Add("== " + Top.GetType().Name + (Top.NoTitle ? "" : ": " + Top.Title) + " ==");
				Top.Content.Render(lines, "");
				foreach (var dialog in Top.Dialogs) {
					lines.Add("-- dialog" + (dialog.Title == null ? "" : ": " + dialog.Title) + (dialog.Window.Width > 0 ? ", " + dialog.Window.Width + " of " + Resources.DisplayMetrics.WidthPixels + " px wide" : "") + " --");
					if (dialog.Message != null)
						lines.Add("  " + dialog.Message);
					if (dialog.ContentView != null)
						dialog.ContentView.Render(lines, "  ");
					if (dialog.ButtonText != null)
						lines.Add("  (" + dialog.ButtonText + ")");
				}
			}
			lines.AddRange(_printed.Select(p => "> " + p));
			_printed.Clear();
			return string.Join(Environment.NewLine, lines);
		}

		internal void Print(string text)
		{
			_printed.Add(text);
		}

		internal void StartActivity(Intent intent)
		{
			// An intent with no component class is only printed to the screen output; Android
			// would look for an app that handles its action and throw ActivityNotFoundException
			// when none does.
			if (intent.Component == null)
				Print(intent.ToString());
			else
				MainLooper.Post(() => Launch(intent));
		}

		void Launch(Intent intent)
		{
			var top = Top;
			if (top != null && top.Resumed)
				top.PerformPause();
			if (top != null && top.GetType().GetCustomAttribute<ActivityAttribute>().NoHistory)
				Finish(top);
			Bring(intent, null);
		}

		void Bring(Intent intent, Bundle state)
		{
			var attribute = intent.Component.GetCustomAttribute<ActivityAttribute>();
			if (attribute.Theme != null && Resources.FindValue("values", "style", attribute.Theme.Replace("@style/", "")) == null)
				throw new InvalidOperationException("Resources$NotFoundException: " + attribute.Theme);
			var activity = (Activity)Activator.CreateInstance(intent.Component);
			activity.Intent = intent;
			activity.Title = Label(attribute.Label ?? _application.GetType().GetCustomAttribute<ApplicationAttribute>().Label);
			_stack.Add(activity);
			activity.PerformCreate(state);
			if (state != null)
				activity.PerformRestore(state);
			activity.PerformResume();
		}

		string Label(string label)
		{
			return label != null && label.StartsWith("@string/") ? Resources.GetString(ResourceId("String", label)) : label;
		}

		internal void Finish(Activity activity)
		{
			if (!_stack.Contains(activity))
				return;
			var wasTop = activity == Top;
			if (activity.Resumed)
				activity.PerformPause();
			_stack.Remove(activity);
			activity.PerformDestroy();
			if (!wasTop || Top == null)
				return;
			if (_beforeChange.Contains(Top))
				Recreate(Top);
			else
				Top.PerformResume();
		}

		/// <summary>
		/// Saves the activity's state, destroys it and brings a new one of its class back with
		/// that state, as a turn of the device or a new language does.
		/// </summary>
		void Recreate(Activity activity)
		{
			_beforeChange.Remove(activity);
			var state = new Bundle();
			activity.PerformSave(state);
			if (activity.Resumed)
				activity.PerformPause();
			_stack.Remove(activity);
			activity.PerformDestroy();
			Focused = null;
			Bring(activity.Intent, state);
		}

		Type ResourceClass(string kind)
		{
			var resource = _app.GetTypes().Single(t => t.Name == "Resource" && t.DeclaringType == null);
			return resource.GetNestedType(kind);
		}

		/// <summary>
		/// The name of a resource id: the app's own, or "android:" and Android's.
		/// </summary>
		internal string ResourceName(string kind, int id)
		{
			var field = ResourceClass(kind).GetFields().FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == id);
			if (field != null)
				return field.Name;
			var android = typeof(Android.Resource).GetNestedType(kind);
			field = android == null ? null : android.GetFields().FirstOrDefault(f => (int)f.GetRawConstantValue() == id);
			if (field == null)
				throw new InvalidOperationException("Resources$NotFoundException: Resource ID #0x" + id.ToString("x"));
			return "android:" + field.Name;
		}

		/// <summary>
		/// The id of a reference such as "@+id/name", "@string/name" or "@android:id/list".
		/// </summary>
		internal int ResourceId(string kind, string reference)
		{
			var name = reference.Substring(reference.IndexOf('/') + 1);
			var field = reference.StartsWith("@android:")
				? typeof(Android.Resource).GetNestedType(kind).GetFields().Single(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase))
				: ResourceClass(kind).GetField(name);
			if (field == null)
				throw new InvalidOperationException("no resource " + reference);
			return (int)field.GetRawConstantValue();
		}
	}
}
