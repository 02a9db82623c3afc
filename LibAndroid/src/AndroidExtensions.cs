/*
 * Tests whether the configuration's masked screen size is large or larger.
 */
using Android.Content.Res;

namespace LibAndroid
{
	public static class AndroidExtensions
	{
		public static bool IsScreenLayoutLarge(this Configuration configuration)
		{
		    return (configuration.ScreenLayout & ScreenLayout.SizeMask) >= ScreenLayout.SizeLarge;
		}
	}
}
