/*
 * Supplies LibCore's generic image cache with Bitmap decoding from raw byte arrays.
 */
using Android.Graphics;

namespace LibAndroid
{
	public class ImageCache : LibCore.ImageCache<Bitmap>
	{
		public ImageCache ()
		{
		}

		protected override Bitmap OnDecodeImage(byte[] data)
		{
			return BitmapFactory.DecodeByteArray(data, 0, data.Length);
		}
	}
}
