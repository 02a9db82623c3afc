/*
 * Keeps downloaded bytes on disk, one file per URL in a single directory, and publishes the most
 * recently constructed instance through Instance. Stores and reads swallow errors, so a missing or
 * unreadable file comes back as null.
 */
using System;
using System.IO;

namespace LibCore
{
	public class RequestCache
	{
		public static RequestCache Instance;

		public string _directory;

		public RequestCache (string directory)
		{
			this._directory = directory;
			Instance = this;
		}

		static readonly TimeSpan MaxAge = new TimeSpan (7, 0, 0, 0);

		public void Trim ()
		{
			// A file last written eight days ago falls before the cutoff and is deleted.
			var cutoff = DateTime.UtcNow - MaxAge;
			foreach (var filename in Directory.EnumerateFiles (_directory)) {
				if (File.GetLastWriteTimeUtc (filename) < cutoff) {
					File.Delete (filename);
				}
			}
		}

		public void Clear ()
		{
			foreach (var filename in Directory.EnumerateFiles (_directory)) {
				File.Delete (filename);
			}
		}

		public void StoreData (string url, byte[] data)
		{
			try {
				File.WriteAllBytes (FileForUrl (url), data);
			} catch (Exception) {
			}
		}

		public byte[] RetrieveData (string url, out DateTime? timestamp)
		{
			try {
				var path = FileForUrl (url);
				// For a missing file this returns a placeholder date rather than throwing; the
				// read on the next line then throws, giving null.
				timestamp = File.GetLastWriteTime (path);
				return File.ReadAllBytes (path);	
			} catch (Exception) {
				timestamp = null;
				return null;
			}
		}

		public byte[] RetrieveData (string url)
		{
			DateTime? timestamp;	
			return RetrieveData (url, out timestamp);
		}

		private string FileForUrl (string url)
		{
			// The hash makes every URL a fixed 40-character file name that is valid on disk.
			return Path.Combine (_directory, Sha1.String (url));
		}
	}
}
