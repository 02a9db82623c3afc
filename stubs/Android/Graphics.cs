// Stands in for Android.Graphics, Android.Graphics.Drawables and Android.Util; not Android.
using System.Linq;

namespace Android.Graphics
{
	public class Bitmap : Java.Lang.Object
	{
		internal byte[] Data;
	}

	public static class BitmapFactory
	{
		static readonly byte[][] Signatures = {
			new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' },
			new byte[] { 0xff, 0xd8, 0xff },
			new byte[] { (byte)'G', (byte)'I', (byte)'F', (byte)'8' },
		};

		/// <summary>
		/// Gives null for bytes that are not a PNG, JPEG or GIF, as Android does for data it cannot
		/// decode.
		/// </summary>
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
		{
			var bytes = data.Skip(offset).Take(length).ToArray();
			if (!Signatures.Any(s => bytes.Length > s.Length && bytes.Take(s.Length).SequenceEqual(s)))
				return null;
			return new Bitmap { Data = bytes };
		}
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		internal string Name;
	}

	public class BitmapDrawable : Drawable
	{
		public Bitmap Bitmap { get; internal set; }
	}
}

namespace Android.Util
{
	public interface IAttributeSet
	{
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		public float ScaledDensity { get; internal set; }
		public int WidthPixels { get; internal set; }
		internal int HeightPixels;
	}
}
