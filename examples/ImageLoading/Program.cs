// The image-loading library at work, as an app calls it: AsyncImageViews load pictures from a small
// HTTP server on 127.0.0.1 through LibAndroid.ImageCache (memory) and LibCore.RequestCache (disk),
// on the Android stand-in, whose main looper brings each download's result back.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Graphics.Drawables;
using LibAndroid;
using LibCore;
using Stubs.Device;

// The pictures the server holds: two 1x1 PNGs and a 1x1 GIF.
var site = Directory.CreateTempSubdirectory("site-").FullName;
var pictures = new[] { "red.png", "blue.png", "dot.gif" };
// The GIF bytes are kept in a variable because step 4 decodes the same bytes again into the
// fallback bitmap.
var gif = Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7");
File.WriteAllBytes(Path.Combine(site, "red.png"), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg=="));
File.WriteAllBytes(Path.Combine(site, "blue.png"), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPj/HwADBwIAMCbHYQAAAABJRU5ErkJggg=="));
File.WriteAllBytes(Path.Combine(site, "dot.gif"), gif);

// The server: serves the folder, counts requests per path, answers 404 for a missing file.
var probe = new TcpListener(IPAddress.Loopback, 0);
probe.Start();
var server = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
probe.Stop();
var requests = new ConcurrentDictionary<string, int>();
var listener = new HttpListener();
listener.Prefixes.Add(server);
listener.Start();
// A background loop that serves one request at a time; it returns when GetContextAsync throws,
// which listener.Close in step 5 brings about.
_ = Task.Run(async () => {
	while (true) {
		HttpListenerContext context;
		try {
			context = await listener.GetContextAsync();
		} catch (Exception) {
			return;
		}
		// Only the last path segment is used, so every request maps to a file directly in the site
		// folder.
		var name = Path.GetFileName(context.Request.Url.AbsolutePath);
		// The count is taken before the file check, so a 404 address is counted too; step 3 reads
		// requests["missing.png"], which would throw if the key had never been added.
		requests.AddOrUpdate(name, 1, (_, n) => n + 1);
		var file = Path.Combine(site, name);
		if (File.Exists(file))
			context.Response.OutputStream.Write(File.ReadAllBytes(file));
		else
			context.Response.StatusCode = 404;
		context.Response.Close();
	}
});

// What the app sets up: the disk cache in its own folder, the memory cache, views on a Context.
var cacheDir = Directory.CreateTempSubdirectory("cache-").FullName;
var disk = new RequestCache(cacheDir);
new ImageCache();
var app = new Android.App.Application(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
Console.WriteLine("server " + server + " serving " + string.Join(", ", pictures));
Console.WriteLine("disk cache " + cacheDir);

// Gives null when the view has no drawable; the cast assumes any drawable is a BitmapDrawable.
// Bitmaps are compared by reference below, so "same bitmap" means one shared object and "a new
// bitmap" means a different one.
Bitmap Shown(AsyncImageView view) => view.Drawable == null ? null : ((BitmapDrawable)view.Drawable).Bitmap;
string Yes(bool b) => b ? "yes" : "no";
// Lists the first 8 characters of each cache file name, sorted, so step 6's listings stay short
// and in a fixed order.
string CacheFiles() => string.Join(" ", Directory.GetFiles(cacheDir).Select(f => Path.GetFileName(f)[..8]).OrderBy(n => n));

Console.WriteLine();
Console.WriteLine("1. From the network, each written to disk under the SHA-1 of its address");
var views = pictures.ToDictionary(p => p, p => new AsyncImageView(app));
var second = new AsyncImageView(app);
foreach (var p in pictures)
	views[p].Url = server + p;
second.Url = server + "red.png";
// Read before MainLooper.RunUntilIdle, so it shows the view and the disk while the downloads are
// still pending.
Console.WriteLine("   while loading (before the looper runs), red.png shows a picture: " + Yes(Shown(views["red.png"]) != null) + ", disk files: " + Directory.GetFiles(cacheDir).Length);
MainLooper.RunUntilIdle();
foreach (var p in pictures) {
	// The file name is the SHA-1 of the full address, which includes the port picked above, so the
	// names change from run to run.
	var file = Path.Combine(cacheDir, Sha1.String(server + p));
	Console.WriteLine($"   {p,-8} requests {requests[p]}, shows a picture: {Yes(Shown(views[p]) != null)}, disk {Path.GetFileName(file)}: {Yes(File.Exists(file))}, same bytes as served: {Yes(File.Exists(file) && File.ReadAllBytes(file).SequenceEqual(File.ReadAllBytes(Path.Combine(site, p))))}");
}

Console.WriteLine();
Console.WriteLine("2. Two views set to one address at once share one request");
// No looper run is needed here because step 1 already ran it; a red.png count of 1 with both views
// holding one object shows the second view made no request of its own.
Console.WriteLine($"   red.png requests {requests["red.png"]}, both views show the same bitmap: {Yes(Shown(second) != null && Shown(second) == Shown(views["red.png"]))}");

Console.WriteLine();
Console.WriteLine("3. An address that answers 404");
var missing = new AsyncImageView(app);
missing.Url = server + "missing.png";
MainLooper.RunUntilIdle();
Console.WriteLine($"   missing.png requests {requests["missing.png"]}, shows a picture: {Yes(Shown(missing) != null)}, written to disk: {Yes(File.Exists(Path.Combine(cacheDir, Sha1.String(server + "missing.png"))))}, disk files: {Directory.GetFiles(cacheDir).Length}");

Console.WriteLine();
Console.WriteLine("4. Url set back to empty shows the fallback given with Reset(bitmap)");
var fallback = BitmapFactory.DecodeByteArray(gif, 0, gif.Length);
var avatar = new AsyncImageView(app);
avatar.Reset(fallback);
Console.WriteLine("   after Reset, shows the fallback: " + Yes(Shown(avatar) == fallback));
avatar.Url = server + "blue.png";
// There is no looper run between setting Url and this check, so it holds only if blue.png's bitmap
// is given at once from memory; the unchanged request count shows no new download.
Console.WriteLine("   Url blue.png, shows blue.png's bitmap from memory: " + Yes(Shown(avatar) == Shown(views["blue.png"])) + ", requests " + requests["blue.png"]);
avatar.Url = "";
Console.WriteLine("   Url empty, shows the fallback: " + Yes(Shown(avatar) == fallback));

Console.WriteLine();
Console.WriteLine("5. Server stopped, a new ImageCache (empty memory): served from disk");
// Closing the listener ends the server loop above, so the loads below cannot reach the network.
listener.Close();
new ImageCache();
foreach (var p in pictures) {
	var view = new AsyncImageView(app);
	view.Url = server + p;
	// Run for each view so its result is in place before its line is printed.
	MainLooper.RunUntilIdle();
	Console.WriteLine($"   {p,-8} shows a picture: {Yes(Shown(view) != null)}, a new bitmap (decoded again): {Yes(Shown(view) != null && Shown(view) != Shown(views[p]))}, requests still {requests[p]}");
}

Console.WriteLine();
Console.WriteLine("6. Trim keeps files written in the last seven days; Clear removes all");
var old = Path.Combine(cacheDir, Sha1.String(server + "dot.gif"));
// Backdating past seven days puts this file outside Trim's window, while the other files keep
// their fresh write times.
File.SetLastWriteTimeUtc(old, DateTime.UtcNow.AddDays(-8));
Console.WriteLine("   dot.gif's file set 8 days back; before Trim: " + CacheFiles());
disk.Trim();
Console.WriteLine("   after Trim: " + CacheFiles() + " (dot.gif's " + Path.GetFileName(old)[..8] + " gone: " + Yes(!File.Exists(old)) + ")");
disk.Clear();
Console.WriteLine("   after Clear: " + Directory.GetFiles(cacheDir).Length + " files");

Directory.Delete(site, true);
Directory.Delete(cacheDir, true);
