// Stands in for Android.Content, Android.Content.Res, Android.Content.PM, Android.Preferences and Android.Net; not Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Stubs.Device;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string InputMethodService = "input_method";
		public const string WindowService = "window";

		public virtual Res.Resources Resources
		{
			get { return Device.Current.Resources; }
		}

		public Res.AssetManager Assets
		{
			get { return Device.Current.Assets; }
		}

		public PM.PackageManager PackageManager
		{
			get { return new PM.PackageManager(); }
		}

		public string PackageName
		{
			get { return Device.Manifest.Attribute("package").Value; }
		}

		public string GetString(int resId)
		{
			return Resources.GetString(resId);
		}

		public Java.Lang.Object GetSystemService(string name)
		{
			if (name == WindowService)
				return new Views.WindowManager();
			if (name == InputMethodService)
				return new Views.InputMethods.InputMethodManager();
			return null;
		}

		public virtual void StartActivity(Intent intent)
		{
			Device.Current.StartActivity(intent);
		}

		public void StartActivity(Type type)
		{
			StartActivity(new Intent(this, type));
		}
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ExtraEmail = "android.intent.extra.EMAIL";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraText = "android.intent.extra.TEXT";

		internal string Action;
		internal Android.Net.Uri DataUri;
		internal string MimeType;
		internal Type Component;
		internal Dictionary<string, object> Extras = new Dictionary<string, object>();

		public Intent(string action)
		{
			Action = action;
		}

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			DataUri = uri;
		}

		public Intent(Context context, Type type)
		{
			// The context is ignored and only the activity class is kept; Android also takes the
			// package name from the context.
			Component = type;
		}

		public Intent SetData(Android.Net.Uri uri)
		{
			DataUri = uri;
			return this;
		}

		public Intent SetType(string type)
		{
			MimeType = type;
			return this;
		}

		public Intent PutExtra(string name, string value)
		{
			Extras[name] = value;
			return this;
		}

		public Intent PutExtra(string name, string[] value)
		{
			Extras[name] = value;
			return this;
		}

		public string GetStringExtra(string name)
		{
			object value;
			return Extras.TryGetValue(name, out value) ? value as string : null;
		}

		public override string ToString()
		{
			var text = "intent " + Action;
			if (DataUri != null)
				text += " data=" + DataUri;
			if (MimeType != null)
				text += " type=" + MimeType;
			foreach (var extra in Extras)
				text += " " + extra.Key + "=" + (extra.Value is string[] list ? "[" + string.Join(", ", list) + "]" : extra.Value);
			return text;
		}
	}

	public interface IDialogInterface
	{
		void Dismiss();
	}

	public interface IDialogInterfaceOnDismissListener
	{
		void OnDismiss(IDialogInterface dialog);
	}

	public class DialogClickEventArgs : EventArgs
	{
		public int Which { get; internal set; }
	}

	public interface ISharedPreferences
	{
		bool GetBoolean(string key, bool defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		bool Commit();
	}

	/// <summary>
	/// Preferences kept as "key=value" lines in a file of the device's data folder.
	/// </summary>
	class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
	{
		readonly string _file;
		readonly Dictionary<string, string> _values = new Dictionary<string, string>();

		public SharedPreferences(string file)
		{
			_file = file;
			if (File.Exists(file))
				foreach (var line in File.ReadAllLines(file))
					_values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
		}

		public bool GetBoolean(string key, bool defValue)
		{
			string value;
			return _values.TryGetValue(key, out value) ? bool.Parse(value) : defValue;
		}

		public ISharedPreferencesEditor Edit()
		{
			// Edit gives back this same object, so PutBoolean changes what GetBoolean returns at
			// once, before Commit; Android's editor holds its changes until commit or apply.
			return this;
		}

		public ISharedPreferencesEditor PutBoolean(string key, bool value)
		{
			_values[key] = value.ToString();
			return this;
		}

		public bool Commit()
		{
			File.WriteAllLines(_file, _values.Select(x => x.Key + "=" + x.Value));
			return true;
		}
	}
}

namespace Android.Preferences
{
	public static class PreferenceManager
	{
		public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context)
		{
			return new Android.Content.SharedPreferences(Path.Combine(Device.Current.DataDir, context.PackageName + "_preferences"));
		}
	}
}

namespace Android.Content.Res
{
	[Flags]
	public enum ScreenLayout
	{
		SizeMask = 0x0f,
		SizeNormal = 0x02,
		SizeLarge = 0x03,
	}

	public class Configuration : Java.Lang.Object
	{
		public ScreenLayout ScreenLayout { get; set; }
		internal string Language = "en";
	}

	/// <summary>
	/// Finds a resource id's name in the app's Resource class (or Android's own) and reads the
	/// file or value of that name from the Resources folder beside the program.
	/// </summary>
	public class Resources : Java.Lang.Object
	{
		static readonly Dictionary<string, string> AndroidStrings = new Dictionary<string, string> { { "Ok", "OK" } };

		public Configuration Configuration { get; internal set; }
		public Util.DisplayMetrics DisplayMetrics { get; internal set; }

		internal static string Folder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public string GetString(int id)
		{
			var name = Device.Current.ResourceName("String", id);
			if (name.StartsWith("android:"))
				return AndroidStrings[name.Substring(8)];
			var text = FindValue("values-" + Configuration.Language, "string", name) ?? FindValue("values", "string", name);
			// Android throws Resources.NotFoundException here; this stub throws
			// InvalidOperationException with that name in its message, as GetPackageInfo does
			// below where Android throws PackageManager.NameNotFoundException.
			if (text == null)
				throw new InvalidOperationException("Resources$NotFoundException: String resource ID #0x" + id.ToString("x"));
			return text;
		}

		internal static string FindValue(string folder, string kind, string name)
		{
			var dir = Path.Combine(Folder, folder);
			if (!Directory.Exists(dir))
				return null;
			return Directory.GetFiles(dir, "*.xml").SelectMany(f => XDocument.Load(f).Root.Elements(kind))
				.Where(e => (string)e.Attribute("name") == name).Select(e => e.Value).FirstOrDefault();
		}

		public Graphics.Drawables.Drawable GetDrawable(int id)
		{
			// The drawable carries only the resource name and no image, unlike Android's, which
			// holds the decoded picture.
			return new Graphics.Drawables.Drawable { Name = DrawableName(id) };
		}

		internal static string DrawableName(int id)
		{
			var name = Device.Current.ResourceName("Drawable", id);
			var dir = Path.Combine(Folder, "drawable");
			if (!Directory.Exists(dir) || !Directory.GetFiles(dir).Any(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)))
				throw new InvalidOperationException("Resources$NotFoundException: Resource ID #0x" + id.ToString("x") + " (drawable/" + name + ")");
			return name;
		}

		internal string LayoutFile(int id)
		{
			var name = Device.Current.ResourceName("Layout", id);
			var large = Path.Combine(Folder, "layout-large", name + ".axml");
			if (Configuration.ScreenLayout == ScreenLayout.SizeLarge && File.Exists(large))
				return large;
			return Path.Combine(Folder, "layout", name + ".axml");
		}
	}

	public class AssetManager : Java.Lang.Object
	{
		static string Folder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Assets"); }
		}

		public string[] List(string path)
		{
			var dir = Path.Combine(Folder, path);
			if (!Directory.Exists(dir))
				return new string[0];
			return Directory.GetFileSystemEntries(dir).Select(Path.GetFileName).OrderBy(x => x, StringComparer.Ordinal).ToArray();
		}

		public Stream Open(string fileName)
		{
			return File.OpenRead(Path.Combine(Folder, fileName));
		}
	}
}

namespace Android.Content.PM
{
	public enum PackageInfoFlags
	{
	}

	public class PackageInfo : Java.Lang.Object
	{
		public string VersionName { get; internal set; }
	}

	public class PackageManager : Java.Lang.Object
	{
		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			XNamespace android = "http://schemas.android.com/apk/res/android";
			if (packageName != (string)Device.Manifest.Attribute("package"))
				throw new InvalidOperationException("PackageManager$NameNotFoundException: " + packageName);
			return new PackageInfo { VersionName = (string)Device.Manifest.Attribute(android + "versionName") };
		}
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		string _text;

		public static Uri Parse(string uriString)
		{
			return new Uri { _text = uriString };
		}

		public override string ToString()
		{
			return _text;
		}
	}
}
