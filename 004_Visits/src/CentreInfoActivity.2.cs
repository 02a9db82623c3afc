using Android.App;
using Android.OS;

namespace Visits
{
	/// <summary>
	/// Page content comes from WebViewActivity; MapFragment starts this activity with a "url" extra
	/// naming the centre's HTML file.
	/// </summary>
	[Activity (Label = "Centre Info")]			
	public class CentreInfoActivity : LibAndroid.WebViewActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
		}

	}
}
