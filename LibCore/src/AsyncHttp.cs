/*
 * Runs a blocking HttpWebRequest on an Android AsyncTask and hands the outcome to a callback.
 * DoInBackground fetches the response and reads its body off the main thread, storing any
 * exception in the task's fields. OnPostExecute then packs request, response, exception and data
 * into one AsyncHttpResult.
 */
using System;
using System.Net;
using Android.OS;

namespace LibCore
{
	public class AsyncHttpResult
	{
		public HttpWebRequest Request;
		public HttpWebResponse Response;
		public Exception Exception;
		public byte[] Data;
	}

	public static class AsyncHttp
	{
		class HttpTask : AsyncTask
		{
			HttpWebRequest _request;
			Action<AsyncHttpResult> _callback;

			HttpWebResponse _response;
			byte[] _data;
			Exception _exception;

			public HttpTask (HttpWebRequest request, Action<AsyncHttpResult> callback)
			{
				_request = request;
				_callback = callback;
			}

			protected override Java.Lang.Object DoInBackground (params Java.Lang.Object[] @params)
			{
				try {
					// GetResponse throws a WebException for error status codes as well, so those
					// cases also end in the catch block.
					_response = (HttpWebResponse)_request.GetResponse ();
					using (var stream = _response.GetResponseStream ())
						_data = stream.ReadToEnd ();
				} catch (Exception ex) {
					// Failures are stored rather than thrown. Response or Data stay null,
					// depending on where it failed; the response of an error status is closed.
					var webException = ex as WebException;
					if (webException != null && webException.Response != null)
						webException.Response.Close ();
					_exception = ex;
					return null;
				}
				return null;
			}

			protected override void OnPostExecute (Java.Lang.Object result)
			{
				// The callback runs on failure too, so callers must check Exception before using
				// Response or Data.
				_callback (new AsyncHttpResult () { Request = _request, Response = _response, Exception = _exception, Data = _data });
			}
		}

		public static void ExecuteInBackground (this HttpWebRequest request, Action<AsyncHttpResult> callback)
		{
			// A new task is built for each call because an AsyncTask instance can execute only
			// once.
			var task = new HttpTask (request, callback);
			task.Execute ();
		}
	}
}
