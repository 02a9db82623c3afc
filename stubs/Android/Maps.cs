// Stands in for Google Play services maps (Android.Gms.Maps, Android.Gms.Maps.Model); not the maps library.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Views;

namespace Android.Gms.Maps.Model
{
	public class LatLng : Java.Lang.Object
	{
		/// <summary>
		/// Neither coordinate is clamped or wrapped here, unlike the maps library, which keeps
		/// latitude in -90..90 and longitude in -180..180.
		/// </summary>
		public LatLng(double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		public double Latitude { get; private set; }
		public double Longitude { get; private set; }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:0.0000},{1:0.0000}", Latitude, Longitude);
		}
	}

	public class LatLngBounds : Java.Lang.Object
	{
		internal LatLng Southwest, Northeast;

		public class Builder : Java.Lang.Object
		{
			readonly List<LatLng> _points = new List<LatLng>();

			public Builder Include(LatLng point)
			{
				_points.Add(point);
				return this;
			}

			public LatLngBounds Build()
			{
				if (_points.Count == 0)
					throw new InvalidOperationException("IllegalStateException: no included points");
				return new LatLngBounds {
					Southwest = new LatLng(_points.Min(p => p.Latitude), _points.Min(p => p.Longitude)),
					Northeast = new LatLng(_points.Max(p => p.Latitude), _points.Max(p => p.Longitude)),
				};
			}
		}
	}

	public class CameraPosition : Java.Lang.Object
	{
		public CameraPosition(LatLng target, float zoom, float tilt, float bearing)
		{
			Target = target;
			Zoom = zoom;
			Tilt = tilt;
			Bearing = bearing;
		}

		public LatLng Target { get; private set; }
		public float Zoom { get; private set; }
		public float Tilt { get; private set; }
		public float Bearing { get; private set; }
	}

	public class BitmapDescriptor : Java.Lang.Object
	{
		internal string Name;
	}

	public static class BitmapDescriptorFactory
	{
		public static BitmapDescriptor FromResource(int resourceId)
		{
			return new BitmapDescriptor { Name = Android.Content.Res.Resources.DrawableName(resourceId) };
		}
	}

	public class MarkerOptions : Java.Lang.Object
	{
		internal LatLng Position;
		internal BitmapDescriptor Icon;
		internal string Title;

		public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
		public MarkerOptions InvokeIcon(BitmapDescriptor icon) { Icon = icon; return this; }
		public MarkerOptions SetTitle(string title) { Title = title; return this; }
		/// <summary>
		/// The anchor is ignored here, unlike the maps library, where it sets which point of the
		/// icon sits on the position.
		/// </summary>
		public MarkerOptions Anchor(float u, float v) { return this; }
	}

	public class Marker : Java.Lang.Object
	{
		internal MarkerOptions Options;

		public string Id { get; internal set; }
	}
}

namespace Android.Gms.Maps
{
	public static class MapsInitializer
	{
		public static void Initialize(Context context)
		{
		}
	}

	public class GoogleMapOptions : Java.Lang.Object
	{
		/// <summary>
		/// These three ignore their arguments here, whereas the maps library applies the map type
		/// and the zoom and compass controls.
		/// </summary>
		public GoogleMapOptions InvokeMapType(int mapType) { return this; }
		public GoogleMapOptions InvokeZoomControlsEnabled(bool enabled) { return this; }
		public GoogleMapOptions InvokeCompassEnabled(bool enabled) { return this; }
	}

	public class CameraUpdate : Java.Lang.Object
	{
		internal Func<MapView, CameraPosition> Move;
	}

	public static class CameraUpdateFactory
	{
		public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition)
		{
			return new CameraUpdate { Move = view => cameraPosition };
		}

		/// <summary>
		/// Centres on the bounds at the zoom that fits them in the view, less the padding; it needs
		/// the view's size, so it throws before the view has been laid out.
		/// </summary>
		public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding)
		{
			return new CameraUpdate { Move = view => {
				if (!view.LaidOut)
					throw new InvalidOperationException("IllegalStateException: Map size can't be 0. Most likely, layout has not yet occured for the map view.");
				// Zoom here is log2 of the display width less twice the padding, times 360 over
				// 256 times the larger span, floored to tenths and capped at 21 (1080 pixels, no
				// padding, one degree: log2(1518.75) ≈ 10.57, so 10.5); the maps library uses the
				// map view's own size and a Mercator projection.
				var width = Stubs.Device.Device.Current.Resources.DisplayMetrics.WidthPixels - 2 * padding;
				var span = Math.Max(Math.Max(bounds.Northeast.Longitude - bounds.Southwest.Longitude, bounds.Northeast.Latitude - bounds.Southwest.Latitude), 1e-6);
				var zoom = (float)Math.Min(21, Math.Floor(Math.Log(width * 360 / (256 * span), 2) * 10) / 10);
				var centre = new LatLng((bounds.Northeast.Latitude + bounds.Southwest.Latitude) / 2, (bounds.Northeast.Longitude + bounds.Southwest.Longitude) / 2);
				return new CameraPosition(centre, zoom, 0, 0);
			} };
		}
	}

	public class GoogleMap : Java.Lang.Object
	{
		public const int MapTypeNormal = 1;

		readonly MapView _view;
		internal readonly List<Marker> Markers = new List<Marker>();

		internal GoogleMap(MapView view)
		{
			_view = view;
			CameraPosition = new CameraPosition(new LatLng(0, 0), 2, 0, 0);
		}

		public CameraPosition CameraPosition { get; private set; }

		public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;

		public class InfoWindowClickEventArgs : EventArgs
		{
			public Marker P0 { get; internal set; }
		}

		public Marker AddMarker(MarkerOptions options)
		{
			var marker = new Marker { Options = options, Id = "m" + Markers.Count };
			Markers.Add(marker);
			return marker;
		}

		public void MoveCamera(CameraUpdate update)
		{
			CameraPosition = update.Move(_view);
		}

		internal bool ClickInfoWindow(string title)
		{
			var marker = Markers.FirstOrDefault(m => m.Options.Title == title);
			if (marker == null)
				return false;
			if (InfoWindowClick != null)
				InfoWindowClick(this, new InfoWindowClickEventArgs { P0 = marker });
			return true;
		}
	}

	public class MapView : Android.Widget.FrameLayout
	{
		string _state = "new";

		public MapView(Context context, GoogleMapOptions options) : base(context)
		{
		}

		public GoogleMap Map { get; private set; }

		public void OnCreate(Bundle savedInstanceState)
		{
			Map = new GoogleMap(this);
			_state = "created";
		}

		public void OnResume() { _state = "resumed"; }
		public void OnPause() { _state = "paused"; }
		public void OnDestroy() { _state = "destroyed"; }

		internal override void Render(List<string> lines, string indent)
		{
			lines.Add(indent + "map (" + _state + ")" + (Map == null ? "" : string.Format(CultureInfo.InvariantCulture,
				": camera {0} zoom {1:0.0}", Map.CameraPosition.Target, Map.CameraPosition.Zoom)));
			foreach (var marker in Map == null ? new List<Marker>() : Map.Markers)
				lines.Add(indent + "  pin " + marker.Id + " \"" + marker.Options.Title + "\" at " + marker.Options.Position + " icon " + marker.Options.Icon.Name);
		}
	}
}
