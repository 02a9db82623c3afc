/*
 * Tests ContentManager against an in-memory asset set, ReadToEnd on seekable and unseekable
 * streams, and RequestCache trimming in a temporary folder.
 */
using System.Text;
using LibCore;
using LibVisits;

namespace Visits.Tests
{
	/// <summary>
	/// The rules beneath the device tasks, where the device tests would not see a fault.
	/// </summary>
	public class RulesTests
	{
		/// <summary>
		/// Serves assets from a dictionary keyed by language code and path, such as
		/// 'en/info/index.xml'. Opened counts OpenStream calls so a test can tell whether anything
		/// was read again; an unknown key throws.
		/// </summary>
		class Assets : IAssetProvider
		{
			public Dictionary<string, string> Files = new Dictionary<string, string>();
			public int Opened;

			public string LanguageCode { get; set; }

			public IEnumerable<string> GetAssetsInFolder(string folder)
			{
				// Lists the last path part of every key under the folder for the current language.
				return Files.Keys.Where(k => k.StartsWith(LanguageCode + "/" + folder + "/")).Select(k => k.Substring(k.LastIndexOf('/') + 1));
			}

			public Stream OpenStream(string assetName)
			{
				Opened++;
				return new MemoryStream(Encoding.UTF8.GetBytes(Files[LanguageCode + "/" + assetName]));
			}
		}

		[Fact]
		public void ContentManagerMergesGroupTopicsAndReloadsOnlyForANewLanguage()
		{
			var assets = new Assets { LanguageCode = "en" };
			assets.Files["en/info/index.xml"] = "<index><entry title='Visit' href='visit/index.xml'/></index>";
			assets.Files["en/info/visit/index.xml"] = "<index><entry title='A' href='a.html'/><entry title='B' href='b.html'/></index>";
			assets.Files["en/info/visit/a.html"] = "<html><body><p>first <a href='banned.html'>rules</a></p></body></html>";
			assets.Files["en/info/visit/b.html"] = "<html><body><p>second</p></body></html>";
			assets.Files["fr/info/index.xml"] = "<index><entry title='Visite' href='https://example.org/'/></index>";
			var content = new ContentManager(assets);

			// A full asset address is accepted, and the group's base address is its folder.
			var group = (VisitorInfoGroup)content.GetVisitorInfo("file:///android_asset/en/info/visit/index.xml");
			Assert.Equal("file:///android_asset/en/info/visit/", content.BaseUrlForGroup(group));
			// The group's topics merge into one body in order, and the link to banned.html becomes
			// the in-page anchor '#banned'.
			Assert.Contains("<body><p>first <a href=\"#banned\">rules</a></p><p>second</p></body>", content.CreateMergedTopic(group));

			var opened = assets.Opened;
			content.LanguageCode = "en";
			content.GetVisitorInfo("info/index.xml");
			// Setting the same language again reads no asset, so Opened has not moved.
			Assert.Equal(opened, assets.Opened);
			content.LanguageCode = "fr";
			// A new language reloads the index, and an entry that points outside the assets keeps
			// its address as AssetName.
			Assert.Equal("https://example.org/", ((VisitorInfoGroup)content.GetVisitorInfo("info/index.xml")).Children[0].AssetName);
		}

		/// <summary>
		/// Reports itself unseekable, so ReadToEnd must read without using Length or Position.
		/// </summary>
		class Unseekable : MemoryStream
		{
			public Unseekable(byte[] data) : base(data) { }
			public override bool CanSeek => false;
		}

		[Fact]
		public void ReadToEndGrowsPastTheBufferAndRestoresASeekablePosition()
		{
			var data = Enumerable.Range(0, 10000).Select(i => (byte)i).ToArray();
			// Ten thousand bytes, more than one buffer, come back whole.
			Assert.Equal(data, new Unseekable(data).ReadToEnd());
			var stream = new MemoryStream(data) { Position = 5000 };
			Assert.Equal(data, stream.ReadToEnd());
			// A seekable stream is read from its start and left at the position it had.
			Assert.Equal(5000, stream.Position);
			// An empty stream gives an empty array.
			Assert.Empty(new MemoryStream().ReadToEnd());
		}

		[Fact]
		public void RequestCacheTrimKeepsTheLastSevenDaysAndClearRemovesAll()
		{
			var cache = new RequestCache(Directory.CreateTempSubdirectory().FullName);
			cache.StoreData("http://a/old", new byte[] { 1 });
			cache.StoreData("http://a/new", new byte[] { 2 });
			// The old entry, a file named by Sha1.String of its address, is back-dated 8 days,
			// past the seven that Trim keeps.
			File.SetLastWriteTimeUtc(Path.Combine(cache._directory, Sha1.String("http://a/old")), DateTime.UtcNow.AddDays(-8));
			cache.Trim();
			Assert.Null(cache.RetrieveData("http://a/old"));
			Assert.Equal(new byte[] { 2 }, cache.RetrieveData("http://a/new"));
			cache.Clear();
			Assert.Empty(Directory.GetFiles(cache._directory));
		}
	}
}
