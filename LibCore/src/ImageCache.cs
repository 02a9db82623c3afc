using System;
using System.Net;
using System.Collections.Generic;
using Android.Graphics.Drawables;

namespace LibCore
{
	public interface IImageSite<T>
	{
		void OnImageAvailable (T bitmap);
	}

	/// <summary>
	/// Looks in memory, then on disk, then on the network. Callers asking for the same url while it
	/// downloads share one request.
	/// </summary>
	public abstract class ImageCache<T>
	{
		public static ImageCache<T> Instance;

		Dictionary<string, T> _bitmapCache = new Dictionary<string, T> ();

		Dictionary<string, PendingRequest> _pendingRequests = new Dictionary<string, PendingRequest> ();

		class PendingRequest
		{
			public HttpWebRequest _httpRequest;
			public List<IImageSite<T>> _listeners = new List<IImageSite<T>> ();
		}

		protected abstract T OnDecodeImage (byte[] data);

		public ImageCache ()
		{
			ImageCache<T>.Instance = this;
		}

		public void GetImage (string url, IImageSite<T> site)
		{
			T bitmap;
			PendingRequest pr;

			if (_bitmapCache.TryGetValue (url, out bitmap)) {
				/*
				 * If we have an in memory copy, call back with that and return
				 */
				site.OnImageAvailable (bitmap);
				return;
			}

			/*
			 * See if we have a cached copy on disk
			 */
			var data = RequestCache.Instance.RetrieveData (url);
			if (data != null) {
				// A disk copy that fails to decode falls through to the network path.
				bitmap = OnDecodeImage (data);
				if (bitmap != null) {
					_bitmapCache [url] = bitmap;
					site.OnImageAvailable (bitmap);
					return;
				}
			}

			/*
			 * See if there is a pending request for this url. If so, hook up the site
			 * to the request and leave.
			 */
			if (_pendingRequests.TryGetValue (url, out pr)) {
				pr._listeners.Add (site);
				return;
			}

			/*
			 * Create a new pending request for it. Add pending request to our table of pending requests.
			 * Create a HTTP request and start it in the background. When the background op finishes, call
			 * back everyone who was registered.
			 */
			pr = new PendingRequest ();
			pr._listeners.Add (site);
			// The request is registered before it starts, so later callers for this url join it
			// instead of starting a second download.
			_pendingRequests.Add (url, pr);
			pr._httpRequest = (HttpWebRequest)HttpWebRequest.Create (url);
			pr._httpRequest.Method = "GET";
			pr._httpRequest.ExecuteInBackground (ar => {
				// This callback runs on the UI thread (AsyncTask.OnPostExecute). On an error or a
				// non-200 status, listeners are still called, with the default value.
				if (ar.Exception == null && ar.Response.StatusCode == HttpStatusCode.OK) {
					bitmap = OnDecodeImage (ar.Data);
					if (bitmap != null) {
						_bitmapCache [url] = bitmap;
						// Only data that decodes is written to disk.
						RequestCache.Instance.StoreData (url, ar.Data);
					}
				}

				foreach (var listener in pr._listeners) {
					listener.OnImageAvailable (bitmap);
				}

				// After removal, the next call for this url starts a fresh download.
				_pendingRequests.Remove (url);
			});
		}

		public void CancelImage (IImageSite<T> site)
		{
			// Only stops the callback. The download continues and its result is still cached.
			foreach (var pr in _pendingRequests) {
				pr.Value._listeners.Remove (site);
			}
		}
	}
}
