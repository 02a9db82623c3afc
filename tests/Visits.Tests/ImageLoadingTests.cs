/*
 * Checks AsyncImageView and its caches against a local HTTP server that serves one PNG, answers
 * 404 to anything else and counts requests. One address in two views must cost one request and
 * share one Bitmap. A failed download must store nothing, and a new ImageCache must rebuild the
 * picture from disk.
 */
using System.Net;
using System.Net.Sockets;
using Android.Graphics;
using Android.Graphics.Drawables;
using LibAndroid;
using LibCore;
using Stubs.Device;

namespace Visits.Tests
{
	/// <summary>
	/// The image-loading library from an app's side: network, disk cache, one shared request and a missing picture.
	/// </summary>
	public class ImageLoadingTests
	{
		static Bitmap Shown(AsyncImageView view) => view.Drawable == null ? null : ((BitmapDrawable)view.Drawable).Bitmap;

		[Fact]
		public void TwoViewsShareOneRequestMissingStoresNothingThenDiskServesWithoutServer()
		{
			var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");
			// Binding port 0 picks a free port, and the probe is stopped so the HttpListener can
			// take it.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var server = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			var requests = 0;
			var listener = new HttpListener();
			listener.Prefixes.Add(server);
			listener.Start();
			// The loop ends when listener.Close makes GetContextAsync throw.
			_ = Task.Run(async () => {
				while (true) {
					HttpListenerContext context;
					try {
						context = await listener.GetContextAsync();
					} catch (Exception) {
						return;
					}
					// The count is raised on a pool thread, hence Interlocked.
					Interlocked.Increment(ref requests);
					if (context.Request.Url.AbsolutePath == "/red.png")
						context.Response.OutputStream.Write(png);
					else
						context.Response.StatusCode = 404;
					context.Response.Close();
				}
			});

			var cacheDir = Directory.CreateTempSubdirectory().FullName;
			new RequestCache(cacheDir);
			new ImageCache();
			var app = new Android.App.Application(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			var url = server + "red.png";
			var first = new AsyncImageView(app);
			var second = new AsyncImageView(app);
			first.Url = url;
			second.Url = url;
			// Posted callbacks run here, so the downloads finish before the asserts.
			MainLooper.RunUntilIdle();
			Assert.Equal(1, requests);
			Assert.NotNull(Shown(first));
			Assert.Same(Shown(first), Shown(second));
			Assert.Equal(png, File.ReadAllBytes(Path.Combine(cacheDir, Sha1.String(url))));
			var missing = new AsyncImageView(app);
			missing.Url = server + "missing.png";
			MainLooper.RunUntilIdle();
			Assert.Null(Shown(missing));
			// Only red.png is on disk, stored under the name Sha1.String gives its address; the
			// 404 left no file.
			Assert.Single(Directory.GetFiles(cacheDir));

			listener.Close();
			new ImageCache();
			var third = new AsyncImageView(app);
			third.Url = url;
			MainLooper.RunUntilIdle();
			Assert.NotNull(Shown(third));
			Assert.NotSame(Shown(first), Shown(third));
			// requests stays at 2 (red.png once, missing.png once), so the third view was filled
			// from disk after the new ImageCache dropped the shared bitmap.
			Assert.Equal(2, requests);
			Directory.Delete(cacheDir, true);
		}
	}
}
