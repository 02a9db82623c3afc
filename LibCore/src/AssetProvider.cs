/*
 * Lists and opens bundled Android assets under a folder named by the current language code, so one
 * relative name resolves to a different localized copy when LanguageCode changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;

namespace LibCore
{
	public interface IAssetProvider
	{
		string LanguageCode { get; set;	}
		IEnumerable<string> GetAssetsInFolder (string folder);
		Stream OpenStream (string assetName);
	}

	public class AssetProvider : IAssetProvider
	{
		Context _ctx;
		string _languageCode;

		public AssetProvider (Context ctx, string languageCode)
		{
			_ctx = ctx;
			_languageCode = languageCode;
		}

		public string LanguageCode {
			get { return _languageCode; }
			// No check is made on the value; the new code applies to the next listing or open.
			set { _languageCode = value; }
		}

		public IEnumerable<string> GetAssetsInFolder (string folder)
		{
			// With code "en" and folder "help" this lists "en/help".
			return _ctx.Assets.List (String.Format ("{0}/{1}", _languageCode, folder));
		}

		public Stream OpenStream (string assetName)
		{
			return _ctx.Assets.Open (String.Format ("{0}/{1}", _languageCode, assetName));
		}
	}
}
