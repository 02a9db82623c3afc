/*
 * Shows a fallback bitmap while an image for Url is requested from ImageCache<Bitmap>.Instance,
 * and displays whatever bitmap OnImageAvailable receives. Each new Url cancels the earlier request
 * for this view and blanks the image. A null or empty Url shows the fallback again.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using LibCore;

namespace LibAndroid
{
	public class AsyncImageView : Android.Widget.ImageView, IImageSite<Bitmap>
	{
        private Bitmap _originalBitmap;
		private string _url;
		/// <summary>
		/// While true, the next Url change captures the current drawable as the fallback bitmap.
		/// </summary>
		private bool _firstUrl = true;

		public AsyncImageView (Context context) 
			: base(context)
		{
		}

		public AsyncImageView (Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
		}

		public void Reset(Bitmap bitmap)
		{
			_url = null;
            _firstUrl = false;
			_originalBitmap = bitmap;
			SetImageBitmap(bitmap);
		}

        public void Reset(int resourceID)
        {
            _url = null;
            _firstUrl = true;
            _originalBitmap = null;
            SetImageResource(resourceID);
        }

		public string Url
		{
			get
			{
				return _url;
			}
			set
			{
				if (_url == value)
				{
					return;
				}

				_url = value;
				ImageCache<Bitmap>.Instance.CancelImage(this);

				if (_firstUrl)
				{
                    if (this.Drawable != null)
                    {
						// The cast requires a BitmapDrawable, and any other drawable type throws
						// here.
						_originalBitmap = ((BitmapDrawable) this.Drawable).Bitmap;
					}
					
					_firstUrl = false;
				}

				if (string.IsNullOrEmpty(_url))
				{
					SetImageBitmap(_originalBitmap);
				}
				else
				{
					SetImageBitmap(null);
					ImageCache<Bitmap>.Instance.GetImage(_url, this);
				}
			}
		}

		public void OnImageAvailable(Bitmap bitmap)
		{
			SetImageBitmap(bitmap);
		}
	}
}
