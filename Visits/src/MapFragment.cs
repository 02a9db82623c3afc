/*
 * Shows every centre as a pin on a map and opens a centre's page when its info window is tapped.
 * The map view is created here and driven by the fragment's lifecycle calls. Because the map
 * object may not be ready when the view is built, setupMap runs from both OnCreateView and
 * OnResume, and a flag keeps it to one pass per view. The first camera move either restores a
 * saved position or fits all pins. Fitting the pins needs the view's size, so it waits for the
 * first global layout. The camera position is kept across pause and re-creation, both in a field
 * and in the saved-state bundle.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Content;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Locations;
using Android.Widget;
using Android.Webkit;
using Java.Interop;
using Android.Views;
using Android.Graphics;
using Android.Runtime;
using Android.Gms.Common;
using Android.Gms.Maps.Model;
using Android.Gms.Maps;
using Android.Support.V4.App;
using Android.Content.PM;
using Java.Lang;
using Java.Io;
using System.Security.Cryptography;
using LibVisits;

namespace Visits
{
	public class MapFragment : Android.Support.V4.App.Fragment, 
		Android.Views.ViewTreeObserver.IOnGlobalLayoutListener
	{
		/// <summary>
		/// Maps a marker's Id to its centre, so an info-window click can find the tapped centre.
		/// </summary>
		Dictionary<string,CentreInfo> _markerToCentreMap=new Dictionary<string, CentreInfo>();
		MapView _mapView;
		bool _mapInitialized;
		/// <summary>
		/// Bounds waiting to be applied; they are set only when no camera position is restored and
		/// are cleared once used, so the fit happens at most once.
		/// </summary>
		LatLngBounds _bounds;
		CameraPosition _saveCameraPosition;

		bool _layoutDone;

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstance)
		{
			// MapView requires the google play services context be initialised for some reason
			try {
			  MapsInitializer.Initialize (inflater.Context);
			}
			catch( System.Exception )
			{
				// Without initialised map services, no view is returned.
				return null;
			}

			// Restore saved camera position
			if (savedInstance != null)
			{
				try {
					// A failed read of the saved values leaves the position null, and the pins are
					// then fitted instead.
					_saveCameraPosition = new CameraPosition(new LatLng(
						savedInstance.GetDouble("Lat"),
						savedInstance.GetDouble("Long")),
						savedInstance.GetFloat("Zoom"),
						savedInstance.GetFloat("Tilt"),
						savedInstance.GetFloat("Bearing"));
				}
				catch (System.Exception )
				{
				}
			}

			// Create map view
			GoogleMapOptions options=new GoogleMapOptions()
				.InvokeMapType(GoogleMap.MapTypeNormal)
				.InvokeZoomControlsEnabled(false)
				.InvokeCompassEnabled(true);
			
			_mapView = new MapView (inflater.Context, options);
			_mapView.LayoutParameters = new ViewGroup.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			_mapView.OnCreate (savedInstance);

			// Create global layout listener to know when map view size has been calculated
			_layoutDone=false;
			if (_mapView.ViewTreeObserver.IsAlive)
				_mapView.ViewTreeObserver.AddOnGlobalLayoutListener (this);

			// Setup the map view
			_mapInitialized = false;
			setupMap ();

			// Return the map view
			return _mapView;
		}

		public override void OnResume() 
		{
			base.OnResume ();
			_mapView.OnResume ();
			setupMap ();
		}

		public override void OnPause ()
		{
			if (_mapView != null && _mapView.Map!=null)
			{
				// Save camera position
				_saveCameraPosition=_mapView.Map.CameraPosition;
			}
			base.OnPause ();
			_mapView.OnPause ();
		}
		public override void OnDestroyView ()
		{
			base.OnDestroyView ();
			_mapView.OnDestroy ();
		}

		public override void OnSaveInstanceState(Bundle bundle)
		{
			// Save the current camera position
			base.OnSaveInstanceState (bundle);
			CameraPosition cp=_saveCameraPosition;
			if (_mapView!=null && _mapView.Map!=null){
				cp=_mapView.Map.CameraPosition;
			}

			if (cp != null) {
				bundle.PutDouble ("Lat", cp.Target.Latitude);
				bundle.PutDouble ("Long", cp.Target.Longitude);
				bundle.PutFloat ("Bearing", cp.Bearing);
				bundle.PutFloat ("Tilt", cp.Tilt);
				bundle.PutFloat ("Zoom", cp.Zoom);
			}
		}

		/// <summary>
		/// Returns without effect while the map object is unavailable or already set up. Otherwise
		/// it registers the click handler, adds one marker per centre and builds bounds around
		/// every pin.
		/// </summary>
		void setupMap()
		{
			// Get map
			var map=_mapView.Map;
			if (map == null)
			{
				return;
			}

			// Already initialized?
			if (_mapInitialized)
				return;

			_mapInitialized = true;

			// Setup handler for info window click
			map.InfoWindowClick+=onInfoWindowClick;	 			

			// Create bitmap descriptor we'll reuse for all marker icons
			BitmapDescriptor markerIcon=BitmapDescriptorFactory.FromResource(Resource.Drawable.map_pin);

			// Add map pins on the map
			var bndBuilder=new LatLngBounds.Builder();
			_markerToCentreMap.Clear();
			foreach (var centre in ContentManager.Instance.AllCentres)
			{
				var pos = new LatLng(centre.Latitude, centre.Longitude);
				bndBuilder.Include(pos);
					
				// The (0.5, 1.0) anchor puts the bottom centre of the pin image on the centre's
				// coordinates.
				var mkrOptions=new MarkerOptions()
					.SetPosition(pos)
					.InvokeIcon(markerIcon)
					.SetTitle(centre.ShortTitle)
					.Anchor(0.5f, 1.0f);
					
				var mkr=map.AddMarker(mkrOptions);
				_markerToCentreMap.Add(mkr.Id, centre);
			}

			// Restore saved camera position?
			if (_saveCameraPosition!=null)
			{
				CameraUpdate moveTo=CameraUpdateFactory.NewCameraPosition(_saveCameraPosition);
			    map.MoveCamera(moveTo);
				// Cleared so a later setup pass does not jump back to this position.
				_saveCameraPosition=null;
			}
			else
			{
				// Store bounds
				_bounds=bndBuilder.Build();			

				zoomToBounds();
			}
		}

		/// <summary>
		/// Runs from both setupMap and OnGlobalLayout; whichever comes second applies the bounds.
		/// The bounds fit needs the map to have its laid-out size, with 20 pixels of padding on
		/// each side.
		/// </summary>
		void zoomToBounds()
		{
			if (!_layoutDone)
				return;

			// Zoom to contain all map markers
			if (_bounds!=null)
			{
				CameraUpdate camUpdate=CameraUpdateFactory.NewLatLngBounds(_bounds, 20);
		        _mapView.Map.MoveCamera(camUpdate);
				_bounds=null;
			}

		}

		void onInfoWindowClick(object sender, GoogleMap.InfoWindowClickEventArgs args)
		{
			CentreInfo ci;
			if (_markerToCentreMap.TryGetValue(args.P0.Id, out ci))
			{
				var intent = new Intent(Activity, typeof(CentreInfoActivity));
				intent.PutExtra("url", ci.HtmlFile);
				StartActivity(intent);
			}
		}


		/// <summary>
		/// The listener is removed after the first layout because only the first size is needed to
		/// fit the pins.
		/// </summary>
		public void OnGlobalLayout()
		{
			_layoutDone=true;
			if (_mapView.ViewTreeObserver.IsAlive)
        		_mapView.ViewTreeObserver.RemoveGlobalOnLayoutListener (this);
			zoomToBounds();
		}
	}
}
